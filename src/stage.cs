/*
 * Four states numbered zero to three: Walk, CutHair, Wait, Leave.
 */
using UnityEngine;

public enum stage
{
    Walk,
    CutHair,
    Wait,
    Leave,
}
