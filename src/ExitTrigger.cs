/*
 * Marks a level exit: its number, and whether it was entered.
 */
using UnityEngine;

public class ExitTrigger : MonoBehaviour
{
    public bool alreadyEntered;
    public int level;
}
