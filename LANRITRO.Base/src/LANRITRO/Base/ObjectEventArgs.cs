/*
 * Event arguments carrying one arbitrary payload; ObjectExtensions.Dump unwraps it and formats the
 * payload, not the wrapper.
 */
using System;

namespace LANRITRO.Base
{
    public class ObjectEventArgs : EventArgs
    {
        private object _object;
        public object Object
        {
            get => _object;
            set => _object = value;
        }

        public ObjectEventArgs(object o)
        {
            Object = o;
        }

        public override string ToString()
        {
            return Object.ToString();
        }
    }
}
