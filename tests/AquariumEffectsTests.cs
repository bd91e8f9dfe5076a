/*
 * Tests the aquarium's decorative and reward effects: legendary fish placement, bobbing and touch
 * payouts, bubbles versus touch particles, food particles at the water, cloud rows and storm
 * starts, and wave and shine phases. Each test builds objects with Make or Add, calls Start once,
 * then drives time with Host.Run and input with EasyTouch. Assertions read transforms, animator
 * state and particle counts afterwards. In the legendary test, the order and number of activations
 * matter, because each activation takes the next slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AquariumEffectsTests : SceneTest
{
    [Fact]
    public void LegendaryFishTakeSlotsThatNeverRepeatUntilAllSixAreUsedBobAndPayWhenTouched()
    {
        // The slot pool is shared by every legendary fish of the process, so this is its only test.
        var fish = new List<LegendaryBehaviour>();
        // Twelve fish are twice the six slots, so the second six activations can be compared with
        // the first six to show that slots repeat only after all six are taken.
        for (int i = 0; i < 12; i++)
        {
            var go = Make("LegendaryFish" + i, null, typeof(ParticleSystem), typeof(Animator), typeof(CircleCollider2D), typeof(AudioFromAnim), typeof(AudioSource));
            // Kept inactive so that each fish enters only when the test activates it below, which
            // is the moment the assertions treat as taking a slot.
            go.SetActive(false);
            fish.Add(go.AddComponent<LegendaryBehaviour>());
            // This animator is checked later for the Enter flag after the first jewel is paid.
            fish[i].jewelCoinCount = Add<Animator>("JewelCoinCount");
        }
        Start();
        // Four rounds of four entries make sixteen activations, so the pool wraps past six several
        // times before the twelve-fish check; every round must still give four distinct positions.
        for (int entry = 0; entry < 4; entry++)
        {
            foreach (var f in fish.Take(4)) f.gameObject.SetActive(true);
            Assert.Equal(4, fish.Take(4).Select(f => f.transform.localPosition).Distinct().Count());
            foreach (var f in fish.Take(4)) f.gameObject.SetActive(false);
        }
        var slots = new List<Vector3>();
        foreach (var f in fish)
        {
            f.gameObject.SetActive(true);
            slots.Add(f.transform.localPosition);
            // Each fish faces by the side of its slot: a slot at x = -2 must give scale.x of -1,
            // and one at x = 2 must give 1.
            Assert.Equal(Mathf.Sign(f.transform.localPosition.x), f.transform.localScale.x);
        }
        Assert.Equal(6, slots.Take(6).Distinct().Count());
        // Sorting both halves by x compares them as sets, so the last six fish must sit on the
        // same six positions as the first six, in any order.
        Assert.Equal(slots.Take(6).OrderBy(v => v.x), slots.Skip(6).OrderBy(v => v.x));
        Host.Run(1f);
        // After one second the first fish must have moved vertically off its slot height, but by
        // no more than half a unit.
        Assert.NotEqual(slots[0].y, fish[0].transform.localPosition.y);
        Assert.InRange(fish[0].transform.localPosition.y, slots[0].y - 0.5f, slots[0].y + 0.5f);

        // Only fish 0 stays active, so the touches below can hit nothing else.
        foreach (var f in fish.Skip(1)) f.gameObject.SetActive(false);
        var touched = fish[0].gameObject;
        var at = (Vector2)touched.transform.position;
        // A touch three units to the right of the fish must miss it and leave its emission at
        // zero.
        EasyTouch.Touch(0, new Vector2(at.x + 3f, at.y));
        Assert.Equal(0f, touched.GetComponent<ParticleSystem>().emission.rateOverTime);
        // Seeding Random makes the number of touches before the first jewel repeatable; the loop
        // ends at the first jewel or after 2000 touches.
        UnityEngine.Random.InitState(3);
        int touches = 0;
        while (Jewels == 0 && touches < 2000)
        {
            EasyTouch.Touch(0, at);
            touches++;
        }
        Assert.Equal(1, Jewels);
        Assert.True(touched.GetComponent<Animator>().GetBool("Touched"));
        Assert.Equal(10f, touched.GetComponent<ParticleSystem>().emission.rateOverTime);
        // Touches must pay coins at between one per ten touches and 1.5 per touch; for example, 40
        // touches must give 4 to 60 coins with integer division.
        Assert.InRange(Coins, touches / 10, touches * 3 / 2);
        Assert.True(fish[0].jewelCoinCount.GetBool("Enter"));
        // Emission stays at 10 while touches keep coming: a touch 0.4 s later still holds it 0.15
        // s after, and it drops to 0 once 0.55 s pass with no touch.
        Host.Run(0.4f);
        EasyTouch.Touch(0, at);
        Host.Run(0.15f);
        Assert.Equal(10f, touched.GetComponent<ParticleSystem>().emission.rateOverTime);
        Host.Run(0.4f);
        Assert.Equal(0f, touched.GetComponent<ParticleSystem>().emission.rateOverTime);
    }

    [Fact]
    public void ATouchOnAFishBubblesAndATouchOnEmptyWaterOnlyMakesATouchParticle()
    {
        var bubbles = Make("Bubbles", null, typeof(ParticleSystem), typeof(BubbleAquarium)).GetComponent<ParticleSystem>();
        var touch = Make("TouchParticles", null, typeof(ParticleSystem), typeof(ParticlesAquarium)).GetComponent<ParticleSystem>();
        Make("AquariumFish", null, typeof(CircleCollider2D)).transform.localPosition = new Vector3(3f, 3f);
        Make("Home", null, typeof(CircleCollider2D)).transform.localPosition = new Vector3(-3f, -3f);
        Start();
        // Each row gives a touch point and the expected running totals: the fish at (3,3) adds 10
        // bubbles and one touch particle, empty water at (0,0) adds only a touch particle, and
        // Home at (-3,-3) adds neither.
        foreach (var (x, y, bubbled, touched) in new[] { (3f, 3f, 10, 1), (0f, 0f, 10, 2), (-3f, -3f, 10, 2) })
        {
            EasyTouch.Touch(0, new Vector2(x, y));
            EasyTouch.Release(0, new Vector2(x, y));
            Assert.Equal(bubbled, bubbles.particleCount);
            Assert.Equal(touched, touch.particleCount);
        }
        // The touch particle system stays where the last particle-making touch put it, (0,0) at z
        // 10, so the Home touch did not move it.
        Assert.Equal(new Vector3(0f, 0f, 10f), touch.transform.position);
    }

    [Fact]
    public void FoodParticlesStopAtTheirWaterHeightFlattenAndDriftLeft()
    {
        var food = Make("Food", null, typeof(ParticleSystem), typeof(FoodParticlesToWater)).GetComponent<ParticleSystem>();
        // Set before either Emit; the first particle, emitted at y 0, is expected to settle at the
        // water, and the second, emitted at y 2, is expected to stay unchanged.
        food.customData1 = new Vector4(1f, 0f, 0f, 0f);
        food.Emit(1);
        food.transform.localPosition = new Vector3(0f, 2f);
        food.Emit(1);
        var particles = new ParticleSystem.Particle[2];
        food.GetParticles(particles);
        // Both particles get the same downward velocity, so only their starting height separates
        // the outcomes.
        particles[0].velocity = particles[1].velocity = new Vector3(0f, -1f);
        food.SetParticles(particles, 2);
        Start();
        Host.Run(0.2f);
        food.GetParticles(particles);
        Assert.Equal(Vector3.zero, particles[0].velocity);
        // The settled particle flattens to 1 by 0.6 and drifts left: an x between -0.1 and -0.05
        // after 0.2 s means a leftward speed of about 0.25 to 0.5 per second if it drifted the
        // whole time.
        Assert.Equal(new Vector3(1f, 0.6f), particles[0].startSize3D);
        Assert.InRange(particles[0].position.x, -0.1f, -0.05f);
        Assert.Equal(new Vector3(0f, 2f), particles[1].position);
        Assert.Equal(new Vector3(0f, -1f), particles[1].velocity);
    }

    [Fact]
    public void CloudsNeverTakeThePreviousRowAndStormCloudsStartAtFixedPoints()
    {
        var clouds = new List<Animator>();
        // Each cloud gets its own row parent so that row heights can be read one by one;
        // cloudNumber cycles 0, 1, 2, 3.
        for (int i = 0; i < 20; i++)
        {
            var cloud = Make("Cloud", Make("CloudRow" + i), typeof(Animator), typeof(CloudController));
            cloud.GetComponent<CloudController>().cloudNumber = i % 4;
            clouds.Add(cloud.GetComponent<Animator>());
        }
        var storm = Make("Storm", Make("StormRow"), typeof(Animator), typeof(CloudController)).GetComponent<CloudController>();
        storm.storm = true;
        storm.cloudNumber = 1;
        Start();
        var rows = clouds.Select(c => c.transform.parent.localPosition.y).ToList();
        // Neighbouring clouds in creation order must never share a row height, and every row must
        // lie between 0 and 4.
        for (int i = 1; i < rows.Count; i++) Assert.NotEqual(rows[i - 1], rows[i]);
        Assert.All(rows, r => Assert.InRange(r, 0f, 4f));
        // clouds[3] has cloudNumber 3 and must start CloudMovement at 0.75, while the storm with
        // cloudNumber 1 starts StormMovement at 0.5 at a fixed speed of 0.3.
        Assert.Equal(("CloudMovement", 0.75f), clouds[3].playing[0]);
        Assert.InRange(clouds[0].speed, 0.2f, 0.6f);
        Assert.Equal(("StormMovement", 0.5f), storm.GetComponent<Animator>().playing[0]);
        Assert.Equal(0.3f, storm.GetComponent<Animator>().speed);
    }

    [Fact]
    public void WavesStartAQuarterApartAndShinesAtRandomPhasesAndSpeeds()
    {
        var wave = Make("Wave", null, typeof(Animator), typeof(WaveController)).GetComponent<WaveController>();
        wave.waveNumber = 2;
        var dock = Make("DockWave", null, typeof(Animator), typeof(DockWavesComtroller)).GetComponent<DockWavesComtroller>();
        dock.wavesNumber = 3;
        var shines = Make("Shines");
        for (int i = 0; i < 3; i++) Make("Shine", shines, typeof(Animator));
        shines.AddComponent<ShineWaterController>();
        Start();
        // waveNumber 2 gives 0.5 and wavesNumber 3 gives 0.75, a quarter per step.
        Assert.Equal(("WaveMovement", 0.5f), wave.GetComponent<Animator>().playing[0]);
        Assert.Equal(("WaveGrow", 0.75f), dock.GetComponent<Animator>().playing[0]);
        // Every shine must start its Shine state at a random phase in 0.2..1 and a speed in
        // 0.2..0.5.
        foreach (var shine in shines.GetComponentsInChildren<Animator>())
        {
            Assert.Equal("Shine", shine.playing[0].state);
            Assert.InRange(shine.playing[0].normalizedTime, 0.2f, 1f);
            Assert.InRange(shine.speed, 0.2f, 0.5f);
        }
    }
}
