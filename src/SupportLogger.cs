/*
 * Creates at most one persistent "PunSupportLogger" object with SupportLogging. The name lookup
 * stops later scenes from adding a second one.
 */
using UnityEngine;

public class SupportLogger:MonoBehaviour
{
    public bool LogTrafficStats = true;

    public void Start()
    {
        GameObject logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);

            SupportLogging log = logger.AddComponent<SupportLogging>();
            log.LogTrafficStats = this.LogTrafficStats;
        }
    }
}
