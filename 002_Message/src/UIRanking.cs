using UnityEngine;

public class UIRanking : UIController
{
}
