/*
 * Plays the NPC animator's PickUp trigger and starts the throwing and hitting particle systems
 * together in one call.
 */
using UnityEngine;

public class VomitVFX : MonoBehaviour
{
    [SerializeField] private ParticleSystem throwingP;
    [SerializeField] private ParticleSystem hittingP;
    [SerializeField] private Animator npcAnimator;

    public void DoVomit()
    {
        npcAnimator.SetTrigger("PickUp"); //PickUp
        throwingP.Play();
        hittingP.Play();
    }
}
