using System.Collections.Generic;

namespace Ingress.Monitoring
{
    /// <summary>A monitoring client that the monitoring centre tells of the doors it watches.</summary>
    public interface IMonitoringInfoCallback
    {
        void OnMonitorDoorList(List<MonitoringDoorModel> doors);
    }
}
