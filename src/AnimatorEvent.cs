using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays the clip once through the shared one-shot source each time this state is entered.
/// </summary>
public class AnimatorEvent : StateMachineBehaviour
{
    public AudioClip clip;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        guimanager.instance.OneShotAudioSource.PlayOneShot(clip);
    }
}
