/*
 * Detects a meter connecting and disconnecting by polling DataManager for system information every
 * 2 seconds on a one-shot timer. Each poll compares the reply with the meter it last saw. A new or
 * different meter updates the global session and meter data and raises MeterDetectedEvent; a lost
 * reply clears them and raises MeterDisconnectedEvent. The timer is re-armed at the end of each
 * poll unless Stop has been called, so polls never overlap and each interval counts from the end
 * of the previous poll.
 */
using Common.Services;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;

namespace App200.Core
{
    public class DeviceManager
    {
        static DeviceManager singletonObject;
        Timer deviceTimer;
        DeviceData currentlyConnectedMeter = null;
        /// <summary>
        /// Set for the length of a poll so that a call arriving while one is running returns
        /// without doing anything; GetCommandInProgress exposes it.
        /// </summary>
        bool commandInProgress;
        bool stopped;

        public event EventHandler MeterDetectedEvent;

        public event EventHandler MeterDisconnectedEvent;

        private DeviceManager()
        {
            // AutoReset is false, so the timer fires once and DeviceTimer_Handler restarts it
            // after each poll.
            this.deviceTimer = new Timer(2000);
            this.deviceTimer.AutoReset = false;
            this.deviceTimer.Elapsed += this.DeviceTimer_Handler;
        }

        public static DeviceManager CurrentInstance
        {
            get
            {
                if (singletonObject == null)
                {
                    singletonObject = new DeviceManager();
                }

                return singletonObject;
            }
        }

        private void OnMeterDetectedEvent()
        {
            if (this.MeterDetectedEvent != null)
            {
                this.MeterDetectedEvent(this, EventArgs.Empty);
            }
        }

        private void OnMeterDisconnectedEvent()
        {
            if (this.MeterDisconnectedEvent != null)
            {
                this.MeterDisconnectedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// BackgroundWorker entry point used by Start(true), so the first poll runs at once off the
        /// caller's thread.
        /// </summary>
        private void StartDeviceTimer(object sender, DoWorkEventArgs e)
        {
            this.DeviceTimer_Handler(null, null);
        }

        private void DeviceTimer_Handler(object sender, ElapsedEventArgs arg)
        {
            if (!this.commandInProgress)
            {
                this.commandInProgress = true;
                Trace.WriteLine("commandInProgress = true");
                DeviceResponse response = null;
                try
                {
                    // Any exception is swallowed, and the poll goes on with a null response, which
                    // counts as no meter.
                    response = DataManager.CurrentInstance.RetrieveSystemInformation();
                }
                catch { }

                var meterData = response as DeviceData;
                if (meterData != null && Utility.CanConnect(meterData.MeterModel))
                {
                    // Detection fires only when the meter changes; repeated replies from the same
                    // device raise no event.
                    if (this.currentlyConnectedMeter == null || !this.currentlyConnectedMeter.IsSameDevice(meterData))
                    {
                        if (GlobalData.SessionData != null)
                        {
                            GlobalData.SessionData.DeviceInfo = meterData.ReceivedData;
                        }
                        GlobalData.MeterInfo = meterData;
                        this.currentlyConnectedMeter = meterData;
                        this.OnMeterDetectedEvent();
                    }
                }
                else if (this.currentlyConnectedMeter != null)
                {
                    this.currentlyConnectedMeter = null;
                    if (GlobalData.SessionData != null)
                    {
                        GlobalData.SessionData.DeviceInfo = string.Empty;
                    }
                    GlobalData.MeterInfo = null;
                    this.OnMeterDisconnectedEvent();
                }
                // Stop sets stopped, so a poll already running does not re-arm the timer.
                if (!this.stopped)
                {
                    this.deviceTimer.Start();
                }
                this.commandInProgress = false;
                Trace.WriteLine("commandInProgress = false");
            }
        }

        public void Start(bool immediate)
        {
            this.stopped = false;
            if (immediate)
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += this.StartDeviceTimer;
                bw.RunWorkerAsync();
            }
            else
            {
                this.deviceTimer.Start();
            }
        }

        public void Stop()
        {
            this.stopped = true;
            this.deviceTimer.Stop();
        }

        public bool GetCommandInProgress()
        {
            return this.commandInProgress;
        }
    }
}
