/*
 * Each turnFast call switches the clouds' animator and this object's own animator between normal
 * speed (1 and 1) and fast (15 and 10).
 */
using UnityEngine;

public class sun : MonoBehaviour {

    public Animator Clouds;

    public void turnFast()
    {
        if (Clouds.speed == 15)
        {
            Clouds.speed = 1;
            this.gameObject.GetComponent<Animator>().speed = 1;
        }
        else
        {
            Clouds.speed = 15;
            this.gameObject.GetComponent<Animator>().speed = 10;
        }
    }
}
