/*
 * A UIController subclass that adds no members of its own.
 */
using UnityEngine;

public class UIMyStatus : UIController
{
}
