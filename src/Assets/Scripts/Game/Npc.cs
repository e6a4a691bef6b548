using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

using DG.Tweening;

public class Npc : MonoBehaviour
{
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private Animator animator;

    private Transform target;
    private bool isMoving = false;
    
    public UnityEvent OnDoneMovingEvent;

    private void Update()
    {
        if (isMoving)
        {
            //Move the character into the thumping location
            agent.transform.LookAt(agent.steeringTarget); //Keep this for showing

            
            if (Vector3.Distance(agent.transform.position, target.position) <= 0.1f)
            {
                //Set stop for the agent
                agent.isStopped = true;

                isMoving = false;
                OnDoneMovingEvent?.Invoke();
                OnDoneMovingEvent.RemoveAllListeners(); //So they cannot be reinvoke
                animator.SetBool("IsMoving", false);
            }
        }
    }

    /// <summary>
    /// This will move the agent to position and have a look at the position. 
    /// </summary>
    /// <param name="point"></param>
    public void TryMoveToPoint(Transform point)
    {
        isMoving = true;
        target = point;
        agent.isStopped = false; //Make sure it can move again
        agent.destination = target.position; //Move the destination to the target position
        animator.SetBool("IsMoving", true); //Turn on Animation
    }
}
