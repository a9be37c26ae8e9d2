/*
 * An InputDevice subtype that adds no members of its own.
 */
using UnityEngine;

namespace BELVONO.Input
{
    public class Tracker : InputDevice
    {
    }
}
