/*
 * On start, logs the date one month before today at midnight. AddMonths clamps the day to the
 * shorter month, so a 31st becomes the previous month's last day.
 */
using UnityEngine;
using System;
namespace ObvaLin
{
    public class Test : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            DateTime now = DateTime.Today;
            DateTime dt = now.AddMonths(-1);
            Debug.Log(dt);
        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
