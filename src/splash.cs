using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class splash : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {

        // After three seconds the scene named "Loader" loads; it must be in the build.
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("Loader");
    }

    // Update is called once per frame
    void Update()
    {



    }
}
