/*
 * Holds a per-level isSemiArcade flag on each level object.
 */
using UnityEngine;
using DG.Tweening;

public class LevelModel : MonoBehaviour {

    public bool isSemiArcade;
    

}
