using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FXDelayer : MonoBehaviour
{
    // delay before particle system will be playing
    public float delayTime = 1.0f;

    // if true - FX was already played
    private bool isPlayed;

    // time for counting remained time till playing
    private float currentTime;

    private void Start()
    {
        currentTime = delayTime;
    }
 
    private void Update()
    {
        if (!isPlayed)
        {
            // This counts down from delayTime. A zero or negative delay plays on the first Update.
            if ((currentTime -= Time.deltaTime) <= 0.0f)
            {
                // Particle systems on this object and its active children are included. Inactive
                // ones are skipped.
                List<ParticleSystem> particleList = gameObject.GetComponentsInChildren<ParticleSystem>().ToList<ParticleSystem>();

                foreach (ParticleSystem ps in particleList)
                {
                    ps.Play();
                }
                
                // This plays only once. Later Updates do nothing.
                isPlayed = true;
            }
        }
    }
}
