/*
 * A piece turns in equal steps about one local axis. Start divides 360 by rotationAmount and
 * applies the starting steps at once. Each RotatePiece call that is enabled and not already
 * tweening animates one more step over one second, advances a wrapping step counter and raises
 * OnRotationEvent. Rotation stays off until ToggleState(true).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;

public class RotationPiece : MonoBehaviour
{
    [SerializeField] private int rotationAmount;
    [SerializeField] Axis rotateAxis;
    [SerializeField] private int startingRotationAmount;
    private float degreesToRotate;
    private int currentRotateValue;
    public int CurrentRotationValue { get { return currentRotateValue; } }
    public UnityEvent OnRotationEvent;
    private bool canRotate;

    private void Start()
    {
        // For example, rotationAmount 4 gives 90-degree steps, so startingRotationAmount 1 starts
        // the piece at 90 degrees. A rotationAmount of 0 yields an infinite float here rather than
        // an exception.
        degreesToRotate = 360f / rotationAmount;
        currentRotateValue = startingRotationAmount;

        if (rotateAxis == Axis.X)
        {
            this.transform.Rotate(new Vector3(degreesToRotate * startingRotationAmount, 0, 0));
        }
        else if (rotateAxis == Axis.Y)
        {
            this.transform.Rotate(new Vector3(0, degreesToRotate * startingRotationAmount, 0));
        }
        else if (rotateAxis == Axis.Z)
        {
            this.transform.Rotate(new Vector3(0, 0, degreesToRotate * startingRotationAmount));
        }
    }

    public void RotatePiece()
    {
        if (!canRotate)
        {
            return;
        }

        // Presses during the one-second tween are ignored, which keeps the counter in step with
        // the visible angle.
        if (!DOTween.IsTweening(transform))
        {
            if (rotateAxis == Axis.X)
            {
                transform.DORotate(new Vector3(degreesToRotate, 0, 0), 1, RotateMode.LocalAxisAdd);
            }
            else if (rotateAxis == Axis.Y)
            {
                transform.DORotate(new Vector3(0, degreesToRotate, 0), 1, RotateMode.LocalAxisAdd);
            }
            else if (rotateAxis == Axis.Z)
            {
                transform.DORotate(new Vector3(0, 0, degreesToRotate), 1, RotateMode.LocalAxisAdd);
            }

            currentRotateValue++;
            // The counter wraps around: with 4 steps, rotating from value 3 returns it to 0.
            if (currentRotateValue >= rotationAmount)
            {
                currentRotateValue = 0;
            }

            // The event fires when the tween starts, not when it finishes.
            OnRotationEvent?.Invoke();
        }
    }

    public void ToggleState(bool value)
    {
        canRotate = value;
    }
}
