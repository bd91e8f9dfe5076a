/*
 * Starts each dock wave's grow animation a quarter cycle later per wave number.
 */
using UnityEngine;

public class DockWavesComtroller : MonoBehaviour {
    public int wavesNumber;
    
    void OnEnable(){
        GetComponent<Animator>().Play("WaveGrow",0,0.25f*(wavesNumber));
    }
}
