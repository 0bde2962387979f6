/*
 * Adds nothing to the map reward group display; it inherits all behavior.
 */
using UnityEngine;

public class ClassicMapRewardGroupDisplay : MapRewardGroupDisplay
{

}
