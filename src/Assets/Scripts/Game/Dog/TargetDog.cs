/*
 * Pairs a dog's target transform with its target type and an active flag that starts false.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;

public class TargetDog
{
    public Transform TargetTransform;
    public bool IsActive = false;
    public DogController.TargetType Type;

    public TargetDog(Transform Target, DogController.TargetType targetType)
    {
        TargetTransform = Target;
        Type = targetType;
    }
}
