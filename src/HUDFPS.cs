/*
 * Shows a frame-rate and memory readout in the UI Text on the same GameObject, and exposes the
 * latest average through a static instance. Update averages the per-frame rates over a one-second
 * window and rewrites the text at the end of each window. A separate coroutine recolours the text
 * once a second from the last computed value. Start enables the Text that Awake fetched, so Awake
 * must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    [RequireComponent(typeof(Text))]
    public class HUDFPS : MonoBehaviour
    {
        public static HUDFPS instance;

        private float updateInterval = 1.0f;

        private Text text;
        private float accum;
        private int frames;
        private float timeleft;
        private int fps;
        /// <summary>
        /// Starts high so that the first finished window always sets the minimum.
        /// </summary>
        private int minFPS = 1000;
        private string format;
        private System.Diagnostics.Process currentProcess;
        private int memory;
        private int sampleCount;
        private int sampleSum;

        private void Awake()
        {
            instance = this;
            text = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            timeleft = updateInterval;
            currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            text.enabled = true;
            StartCoroutine(UpdateTextColor());
        }

        private IEnumerator UpdateTextColor()
        {
            while (true)
            {
                yield return new WaitForSeconds(1.0f);

                // Until the first window ends, fps is still 0, so the text starts red. For
                // example, 45 gives green, 20 gives yellow and 10 gives red.
                if (text)
                    text.color = fps > 30 ? Color.green : fps > 10 ? Color.yellow : Color.red;
            }
        }

        // Update is called once per frame
        void Update()
        {
            timeleft -= Time.deltaTime;
            // Adds each frame's instantaneous rate, scaled by timeScale. With timeScale 1 and 60
            // frames of 1/60 s each, accum reaches 3600, and the average below comes out at 60.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                fps = (int)(accum / frames);
                sampleCount++;
                sampleSum += fps;
                minFPS = Mathf.Min(minFPS, fps);
                if (text)
                {
                    // The working set in bytes times 1e-6 gives megabytes, so 250,000,000 bytes
                    // becomes 250.
                    memory = (int)((currentProcess.WorkingSet64 * 1.0E-06f));

                    format = System.String.Format("FPS -\nCurr:{0}\nMin:{4}\nVRAM:{1}\nRAM:{2}\n{3}", fps, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize, memory, minFPS);
                    text.text = format;
                }


                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }

        public float GetFPS()
        {
            return fps;
        }
    }
}
