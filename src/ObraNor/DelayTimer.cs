/*
 * Declares three fixed delay choices: thirty minutes, one day and three days.
 */
using UnityEngine;
using UnityEngine.Networking;


namespace ObraNor
{
    public enum DelayTimer
    {
        _30Minute,
        _1Day,
        _3Days
    }
   
}
