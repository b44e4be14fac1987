/*
 * Declares a parameterless callback type and three request progress stages.
 */
using UnityEngine;
using UnityEngine.Purchasing;


namespace HTTP
{
    public delegate void ContentsChangedDelegate();

    public enum RequestState { Waiting, Reading, Done }
}
