/*
 * Marks an object that stays where the level puts it until something hits it; Sneaker and the
 * TargetBehavior family require it. It holds no logic of its own.
 */
using UnityEngine;

public class StaticBehaviour : MonoBehaviour
{
}
