/*
 * A component that only holds two label references, one for a name and one for a score, assigned
 * in the Inspector.
 */
using UnityEngine;
 
public class LeaderboardsGUIItem :MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel scoreLabel;
}
