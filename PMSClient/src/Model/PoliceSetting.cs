/*
 * A plain holder for five settings with get/set properties and no checks on the values. A new
 * instance starts disabled, with a delay of 10, port 8885 and the area fields below, until a
 * caller or loader sets other values.
 */
using System;

namespace PMS.Client.Model
{
    public class PoliceSetting
    {
        private string areaName = "北京";
        private string areaPath = "Beijing";
        private bool isDisabled = true;
        private int delayMinute = 10;
        private int policePort = 8885;

        public String AreaName
        {
            get
            {
                return areaName;
            }
            set
            {
                this.areaName = value;
            }
        }

        public String AreaPath
        {
            get
            {
                return areaPath;
            }
            set
            {
                this.areaPath = value;
            }
        }

        public bool IsDisabled
        {
            get
            {
                return isDisabled;
            }
            set
            {
                this.isDisabled = value;
            }
        }

        public int DelayMinute
        {
            get
            {
                return delayMinute;
            }
            set
            {
                this.delayMinute = value;
            }
        }

        /// <summary>
        /// Any int is accepted; the port range is not checked here.
        /// </summary>
        public int PolicePort
        {
            get
            {
                return policePort;
            }
            set
            {
                this.policePort = value;
            }
        }
    }
}
