/*
 * Drives one cloud's looping animation. Normal clouds start a quarter cycle apart by cloudNumber
 * and jump to a random lane, while storm clouds loop slowly with cloud 1 half a cycle ahead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloudController : MonoBehaviour {
    public bool storm;
    public int cloudNumber;
    public List<int> cloudPos;
    /// <summary>
    /// Shared by all clouds, so each newly enabled cloud avoids the lane the previous one took. The
    /// value 5 is outside 0 to 4, so the first Remove does nothing.
    /// </summary>
    static int lastUsed = 5;

    void OnEnable(){
        if(!storm){
            GetComponent<Animator>().Play("CloudMovement",0,0.25f*(cloudNumber));
            ResetClouds();
        }else{
            if(cloudNumber == 1)
                GetComponent<Animator>().Play("StormMovement",0,0.5f);
            else
                GetComponent<Animator>().Play("StormMovement",0,0);
            GetComponent<Animator>().speed = 0.3f;
        }
    }

    void ResetClouds(){
        if(!storm){
            cloudPos = new List<int>(){
            0,1,2,3,4
            }; 
            // A random speed from 0.2 to 0.6 makes clouds drift at different rates.
            GetComponent<Animator>().speed = UnityEngine.Random.Range(0.2f,0.6f);
            cloudPos.Remove(lastUsed);
            lastUsed = cloudPos[UnityEngine.Random.Range(0,cloudPos.Count)];
            transform.parent.localPosition = new Vector3(0,lastUsed,0);
        }
    }
}
