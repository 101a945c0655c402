/*
 * Holds the state of one resource request: name, CRC, version, resource names to load, two flags,
 * its BundleLoader and completion callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLResources
{
    public class OneRes
    {
        private string _name;
        private string _crc;

        public List<Action> OnDone = new List<Action>();
		public List<string> ResToLoad = new List<string>();
		public bool StoreAfterLoad;
		public bool UnloadBundle;

        public BundleLoader ResBundle;


        public int Version { get; set; }

        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        public string Crc {
            get {
                return this._crc;
            }
            set
            {
	            this._crc = value;
            }
        }

        /// <summary>
        /// Runs each non-null callback in list order without clearing the list; callbacks must not
        /// change OnDone, since modifying a List during foreach throws.
        /// </summary>
        public void NotifySubscribers()
        {
            var eventRecivers = this.OnDone.Where(s => s != null);
            foreach (var spon in eventRecivers)
            {
	            spon();
            }
        }
    }
}
