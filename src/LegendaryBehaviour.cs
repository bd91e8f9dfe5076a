/*
 * Places each enabled legendary fish at one of six shared slots and bobs it up and down. A tap
 * plays a sound and the "Touched" animation, sends out a short burst of bubbles, and may award
 * currency. Slots are taken in OnEnable and returned in OnDisable. The EasyTouch handler is added
 * in OnEnable and removed in OnDisable and OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegendaryBehaviour : MonoBehaviour
{
    ParticleSystem.EmissionModule emi;
    public Animator jewelCoinCount;

    /// <summary>
    /// Shared slot pool: each enabled fish removes its slot and gives it back when disabled, so two
    /// fish never share one.
    /// </summary>
    static List<Vector3> randomPositions = new List<Vector3>
    {
        new Vector3(-7.15f,-19.93f,0),
        new Vector3(-4.113f,-21f,0),
        new Vector3(-1.2f,-23.1f,0),
        new Vector3(2.137f,-22.233f,0),
        new Vector3(4.9f,-20.72f,0),
        new Vector3(7.5f,-22.3f,0)
    };

    private Vector3 slot;
    private IEnumerator bubblesOff;
    private float startYPosition;
    private float randomStart;

    void OnEnable()
    {
		EasyTouch.On_TouchStart += On_TouchStart;

        // Refills the pool once all six slots are taken.
        if (randomPositions.Count == 0)
        {
            randomPositions = new List<Vector3>
            {
            new Vector3(-7.15f,-19.93f,0),
            new Vector3(-4.113f,-21f,0),
            new Vector3(-1.2f,-23.1f,0),
            new Vector3(2.137f,-22.233f,0),
            new Vector3(4.9f,-20.72f,0),
            new Vector3(7.5f,-22.3f,0)
            };
        }

        emi = GetComponent<ParticleSystem>().emission;

        int randomIndex = Random.Range(0, randomPositions.Count);

        // The chosen slot is kept in slot so OnDisable can put the same position back into the
        // pool.
        slot = transform.localPosition = randomPositions[randomIndex];
        randomPositions.RemoveAt(randomIndex);

        // Mathf.Sign gives -1 for slots with negative x, so fish on the left are mirrored. An x of
        // 0 would give +1.
        transform.localScale = new Vector3(Mathf.Sign(transform.localPosition.x), 1, 1);

        startYPosition = transform.localPosition.y;

        // The random phase offset keeps fish enabled at the same moment from bobbing in step.
        randomStart = Random.Range(0f, 50f);
        InvokeRepeating("MoveFish", 0f, 0.02f);
    }

    void MoveFish()
    {
        Vector3 newPos = transform.localPosition;
        // Mathf.Sin ranges from -1 to 1, so halving it keeps the fish within 0.5 units of its
        // starting height.
        newPos.y = startYPosition + Mathf.Sin(Time.time + randomStart) / 2;
        transform.localPosition = newPos;
    }

    IEnumerator BubbleParticlesOff()
    {
        yield return new WaitForSeconds(0.5f);
        emi.rateOverTime = 0f;
    }

    private void On_TouchStart(Gesture gesture)
    {
        

        if (gesture.pickObject == this.gameObject)
        {

            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.5f);
            transform.GetComponent<Animator>().SetTrigger("Touched");
            emi.rateOverTime = 10f;
            // Any pending stop is cancelled and started again, so bubbles keep flowing until 0.5 s
            // after the last tap.
            if (bubblesOff != null) StopCoroutine(bubblesOff);
            bubblesOff = BubbleParticlesOff();
            StartCoroutine(bubblesOff);
            // Random.Range with ints excludes the maximum, so this gives 0 to 99. A 0 (1%) awards
            // one jewel. Values 1 to 26 (26%) award 1 to 3 coins. The other 73% award nothing.
            int random = Random.Range(0, 100);
            if(random == 0)
            {
                CoinParticle.particlePosition = transform.position;
                CoinParticle.CallNonStaticEmission(1, 0);
                GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1f);
                // The stored balance is read, increased and written back. The counter Animator's
                // "Enter" flag brings up its display.
                EncryptedPlayerPrefs.SetInt("jewel_currency_ID", (EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 1));
                jewelCoinCount.SetBool("Enter", true);
            }
            else if(random >= 1 && random < 27)
            {
                int coins = Random.Range(1, 4);
                CoinParticle.particlePosition = transform.position;
                CoinParticle.CallNonStaticEmission(coins, 1);

                GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
                EncryptedPlayerPrefs.SetInt("coin_currency_ID", (EncryptedPlayerPrefs.GetInt("coin_currency_ID") + coins));
                jewelCoinCount.SetBool("Enter", true);
            }
        }
    }
    void OnDisable()
    {
		EasyTouch.On_TouchStart -= On_TouchStart;
        randomPositions.Add(slot);
    }

	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
