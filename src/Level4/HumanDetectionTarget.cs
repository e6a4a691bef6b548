/*
 * Walks a NavMeshAgent to a given point and reports arrival. TryTriggerWalk sets the destination
 * and the walking animation, and Update turns the agent along its path until it is within 0.1
 * units of the target.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
public class HumanDetectionTarget : CameraDetectionTarget
{
    [SerializeField] private NavMeshAgent agent;

    [SerializeField] private Animator animator;

    private Transform target;

    private bool isMoving;

    public UnityEvent OnDoneMovingEvent;

    private void Update()
    {
        if (isMoving)
        {
            agent.transform.LookAt(agent.steeringTarget);

            if (Vector3.Distance(agent.transform.position, target.position) <= 0.1f)
            {
                isMoving = false;

                OnDoneMovingEvent?.Invoke();

                // Listeners are cleared after firing, so callers must subscribe again for each
                // walk.
                OnDoneMovingEvent.RemoveAllListeners();

                animator.SetBool("IsMoving", false);
            }
        }
    }

    public void TryTriggerWalk(Transform point)
    {
        isMoving = true;

        target = point;

        agent.destination = target.position;

        animator.SetBool("IsMoving", true);
    }
}
