/*
 * While active, copies the profile's upgrade level when above zero and sizes the glow particle
 * from GlowRate, which ForgeManager sets each frame.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public int ItemUpgradeLevel;
    public float GlowRate;
    public float MaxGlowRate;
    public ParticleSystem GlowParticle;

    void Start()
    {
        // The glow particle system must be on the weapon's first child.
        GlowParticle = transform.GetChild(0).GetComponent<ParticleSystem>();
        GlowParticle.Play();
    }

    void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Zero is not copied, so resets set the weapon's level themselves.
            if (FindObjectOfType<PlayerProfileManager>().ItemUpgradeLevel > 0) //Set upgrade level to playerprofile.
            {
                ItemUpgradeLevel = FindObjectOfType<PlayerProfileManager>().ItemUpgradeLevel; //Update weapons upgrade level.
                GlowParticle.Play(); //Enable weapon glow.
            }

            GlowParticle.startSize = GlowRate; //Increase glow.
        }
    }
}
