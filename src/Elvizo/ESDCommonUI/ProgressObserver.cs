/*
 * Tracks the progress of a long operation and raises events to listeners, limiting updates to
 * roughly one per hundredth of the maximum. Start resets the positions and computes the step size.
 * Update raises Updated only when a position reaches the next threshold, and Stop or Finish end
 * the run. Handlers read Increment to learn how far the position moved since the previous Updated
 * event.
 */
using System;

namespace Elvizo.ESDCommonUI
{
    public class ProgressObserver
    {
        int _maximum = 0;
        int _lastPosition = 0;
        int _currentPosition = 0;
        string _statusMessage = null;
        int _updateThreshold = 0;
        int _updateIncrement = 1;
        const int updateCount = 100;

        bool isCancelEnabled = true;

        public EventHandler Started;
        public EventHandler Updated;
        public EventHandler Stoped;
        public EventHandler Finished;

        public void Start(Int64 maximum, String statusMessage, Boolean enableCancel)
        {
            _currentPosition = 0;
            _lastPosition = 0;
            // Convert.ToInt32 throws OverflowException when maximum is outside the int range.
            _maximum = Convert.ToInt32(maximum);
            _statusMessage = statusMessage;
            // For example, a maximum of 250 gives a step of 2, while any maximum below 100 gives
            // 0, which is then raised to 1.
            _updateIncrement = _maximum / updateCount;
            if (_updateIncrement == 0)
            {
                _updateIncrement = 1;
            }
            _updateThreshold = _updateIncrement;

            if (Started != null)
                Started(this, new EventArgs());

            // The flag is set after Started fires, so Started handlers still see the previous
            // run's value.
            this.isCancelEnabled = enableCancel;
        }

        public void Update(Int64 position)
        {
            if (position >= _updateThreshold)
            {
                int positionInt = Convert.ToInt32(position);

                _currentPosition = Convert.ToInt32(positionInt);

                _updateThreshold = positionInt + _updateIncrement;

                if (Updated != null)
                    Updated(this, new EventArgs());
                // This is set after the event so handlers see the delta, e.g. 0 to 5 gives an
                // Increment of 5.
                _lastPosition = _currentPosition;
            }
        }

        public void Stop()
        {
            _currentPosition = _maximum;
            _lastPosition = 0;
            _statusMessage = String.Empty;
            if (Stoped != null)
                Stoped(this, new EventArgs());
        }

        public void Finish()
        {
            int i = 0;
            // Waits up to five 50 ms sleeps (about 250 ms) for a Finished handler to be attached.
            while (i < 5 && Finished == null)
            {
                System.Threading.Thread.Sleep(50);
                i++;
            }
            if (Finished != null)
                Finished(this, new EventArgs());
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
        }

        public int Maximum
        {
            get { return _maximum; }
        }

        public int Increment
        {
            // After Stop this equals Maximum, because the last position was reset to 0.
            get { return _currentPosition - _lastPosition; }
        }

        public bool IsCancelEnabled
        {
            get { return isCancelEnabled; }
            set { isCancelEnabled = value; }
        }

    }
}
