using UnityEngine;

// Marks an item that moves by its own means: GameplayItem gives it neither FixedItem nor MovableItem.
public class MovingItem : MonoBehaviour
{
}
