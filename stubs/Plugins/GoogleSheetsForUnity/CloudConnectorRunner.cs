// Part of the Google Sheets For Unity stand-in (CloudConnectorCore): the scene object whose coroutines deliver
// the answers to table requests on a later frame, as the plug-in's web requests would.
using UnityEngine;

public class CloudConnectorRunner : MonoBehaviour
{
}
