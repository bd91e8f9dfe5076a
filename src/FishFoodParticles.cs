/*
 * Lets taps on empty space throw fish food to waiting cats. It listens to EasyTouch touch starts
 * only while enabled. A tap counts only when the tutorial value is 9, at least three rod launches
 * are stored, the first finger is used and no object is hit. Such a tap emits one food particle at
 * the touch and calls ForceASecond on a random cat in phase 2 whose timer balloon is grown. Each
 * feed also counts down task 4's Steps and updates the task button.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public class FishFoodParticles : MonoBehaviour
{
    public GameObject taskButton;
    public CatsButton[] cats;
    List<int> catsOnPhase;

    void OnEnable(){
      EasyTouch.On_TouchStart += On_TouchStart;
    }

    void On_TouchStart (Gesture gesture)
    {
        if(EncryptedPlayerPrefs.GetInt("Tutorial") == 9 && EncryptedPlayerPrefs.GetInt("RodLaunches") >= 3 && gesture.fingerIndex == 0){
            catsOnPhase = new List<int>();
            for (int i = 0; i < cats.Length; i++) {
                if(cats[i].enabled && cats[i].phase == 2 && cats[i].timerBallon.GetComponent<Animator>().GetBool("Grow"))
                    catsOnPhase.Add(i);
            }
            // Only the first waiting cat's collider is checked, while the cat that gets fed is
            // chosen at random from all the waiting ones.
            if(gesture.pickObject == null && catsOnPhase.Count != 0){
                if(cats[catsOnPhase[0]].GetComponent<BoxCollider2D>().enabled){
                    transform.position = gesture.GetTouchToWordlPoint(10);
                    GetComponent<ParticleSystem>().Emit(1);
                    cats[catsOnPhase[UnityEngine.Random.Range(0,catsOnPhase.Count)]].ForceASecond();
                    // Counts toward the 500 steps that CollectWatchTask sets for task 4 and stops
                    // at zero.
                    if(EncryptedPlayerPrefs.GetInt("ActualTask") == 4 && EncryptedPlayerPrefs.GetInt("Steps") > 0){
                        EncryptedPlayerPrefs.SetInt("Steps",EncryptedPlayerPrefs.GetInt("Steps")-1);
                        // At zero the done mark and label appear, and CollectWatchTask pays the
                        // reward on the next press.
                        if(EncryptedPlayerPrefs.GetInt("Steps") == 0){
                            taskButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                            taskButton.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskComplete");
                        }else{
                            taskButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                            taskButton.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission4-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission4-2");
                        }
                    }
                }
            }
        }
    }

  
  /// <summary>
  /// Unsubscribing on both disable and destroy stops touches from reaching an inactive or destroyed
  /// object.
  /// </summary>
  void OnDisable(){
    EasyTouch.On_TouchStart -= On_TouchStart;
  }

   void OnDestroy()
   {
        // Unsubscribe from the events
        EasyTouch.On_TouchStart -= On_TouchStart;
   }
}
