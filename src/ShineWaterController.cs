/*
 * Each time this is enabled, every child's "Shine" animation starts at a random point between 0.2
 * and 1 and runs at a random speed between 0.2 and 0.5, so no two children glint in step.
 */
using UnityEngine;

public class ShineWaterController : MonoBehaviour
{

    void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Animator>().Play("Shine", 0, Random.Range(0.2f, 1f));
            transform.GetChild(i).GetComponent<Animator>().speed = Random.Range(0.2f,0.5f);
        }
    }
}
