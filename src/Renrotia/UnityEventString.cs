/*
 * Declares a serializable UnityEvent with one string argument, for wiring in the Inspector.
 */
namespace Renrotia
{
    [System.Serializable]
    public class UnityEventString : UnityEngine.Events.UnityEvent<string>
    {

    }
}
