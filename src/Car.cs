using UnityEngine;

public class Car
{
    /// <summary>
    /// The cockpit of one car: its dials and its inner steering wheel.
    /// </summary>
    public class Cabin
    {
        public GameObject cabin;
        public GameObject speedArrow;
        public GameObject tachoArrow;
        public GameObject wheel;
    }
}
