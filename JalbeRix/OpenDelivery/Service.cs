/*
 * Shapes that describe how a merchant serves: the area it covers, as a polygon or a radius around
 * a midpoint, fees by radius, and weekly and holiday hours. Each top-level shape except the day
 * and period types carries a fixed type tag. DiaDeTrabalho and TimePeriods are also reused by
 * Availability.
 */
using System.Collections.Generic;

namespace JalbeRix.OpenDelivery
{
    public class Service
    {
        public string type = "SERVICE";
        public string id { set; get; }
        public string status { set; get; }
        public string serviceType { set; get; }
        /// <summary>
        /// Links the service to a menu by its id string.
        /// </summary>
        public string menuId { set; get; }
        public ServiceArea serviceArea { set; get; }
        public ServiceAreaFee serviceAreaFee { set; get; }
        public ServiceHours serviceHours { set; get; }
    }

    public class ServiceArea
    {
        public string type = "SERVICE_AREA";
        public string id { set; get; }
        /// <summary>
        /// Polygon points are kept as plain strings.
        /// </summary>
        public List<string> polygon { set; get; }
        public int geoRadius { set; get; }
        public float geoMidpointLatitude { set; get; }
        public float geoMidpointLongitude { set; get; }
    }

    public class ServiceAreaFee
    {
        public string type = "SERVICE_AREA_FEE";
        public string id { set; get; }
        public float geoMidpointLatitude { set; get; }
        public float geoMidpointLongitude { set; get; }
        /// <summary>
        /// Each Fee pairs a radius with a Valor price, so the fee is a decimal with its currency
        /// preset to "R$".
        /// </summary>
        public List<Fee> value { set; get; }

        public class Fee
        {
            public int geoRadius { set; get; }
            public Valor price { set; get; }
        }
    }

    public class ServiceHours
    {
        public string type = "SERVICE_HOURS";
        public string id { set; get; }
        public List<DiaDeTrabalho> weekHours { set; get; }
        public List<Feriado> holidaysHours { set; get; }
    }

    public class DiaDeTrabalho
    {
        public string dayOfWeek { set; get; }
        /// <summary>
        /// One time period per day, not a list.
        /// </summary>
        public TimePeriods timePeriods { set; get; }
    }

    public class Feriado
    {
        public string date { set; get; }
        public TimePeriods timePeriods { set; get; }
    }

    public class TimePeriods
    {
        /// <summary>
        /// Times stay as strings; nothing here parses or checks them.
        /// </summary>
        public string startTime { set; get; }
        public string endTime { set; get; }
    }
}
