/*
 * Keeps a moving average of the last ten floats added. Add drops the oldest value once ten are
 * held, appends the new one and recomputes the mean over the whole window. Clear empties the
 * window and resets the value to 0.
 */
using System.Collections.Generic;

namespace Utils
{
    public class Average
    {
        private const int MAX_VALUE_COUNT = 10;

        private float mValue;

        private LinkedList<float> mValues = new LinkedList<float>();

        public Average()
        {
        }

        public void Clear()
        {
            mValues.Clear();
            mValue = 0;
        }

        public void Add(float _value)
        {
            // For example, after adding 1 through 11, the window holds 2 to 11 and Value is 6.5.
            if (mValues.Count >= MAX_VALUE_COUNT)
            {
                mValues.RemoveFirst();
            }
            mValues.AddLast(_value);
            RecountAverage();
        }

        private void RecountAverage()
        {
            float _sum = 0f;
            if (mValues.Count == 0)
            {
                mValue = 0;
                return;
            }

            foreach (var _val in mValues)
            {
                _sum += _val;
            }
            _sum /= mValues.Count;

            mValue = _sum;
        }

        public float Value
        {
            get
            { return mValue; }
        }
    }
}
