/*
 * Sends a NavMeshAgent to one of a list of preset points chosen by index, turns it toward its next
 * steering point each frame, and turns the moving animation off once it is within 0.1 units of the
 * target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class NavigationTestScript : MonoBehaviour
{
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private Animator animator;
   
    [SerializeField] private List<Transform> points;
    
    private Transform target;
    private bool isMoving = false;

    public void MoveAgent(int index)
    {
        isMoving = true;
        // The index must be within the points list.
        target = points[index];
        agent.destination = target.position;
        animator.SetBool("IsMoving", true);
    }

    private void Update()
    {
        if (isMoving)
        {
            //Move the character into the thumping location
            agent.transform.LookAt(agent.steeringTarget); //Keep this for showing

            
            if (Vector3.Distance(agent.transform.position, target.position) <= 0.1f)
            {
                isMoving = false;
                animator.SetBool("IsMoving", false);
            }
        }
    }
}
