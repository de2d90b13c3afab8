/*
 * Supplies an abstract ILicenseModule whose properties are read-only to callers and set only by
 * subclasses, which also implement Validate. Because it derives from MarshalByRefObject, an
 * instance crossing an application domain boundary is reached through a proxy instead of being
 * copied.
 */
using System;
namespace Calvimex.FrameWork.Licensing
{
    public abstract class LicenseModuleBase : MarshalByRefObject, ILicenseModule
    {

        #region fields

        /// <summary>
        /// These strings start empty, not null, so the properties return an empty string until a
        /// subclass sets them.
        /// </summary>
        private string _installTimeStamp = string.Empty;
        private ulong _licKey;
        private string _name = string.Empty;
        private string _label = string.Empty;
        /// <summary>
        /// Until a subclass assigns these, State reads NotChecked, TrialRestDays reads 0 and
        /// Enabled reads false.
        /// </summary>
        private LicenseState _state;
        private int _trialRestDays;
        private bool _enabled;

        #endregion //fields

        /// <summary>
        /// Only subclasses can call this constructor, and it leaves every field at its initial
        /// value.
        /// </summary>
        protected LicenseModuleBase()
        {

        }

        public string InstallTimeStamp
        {
            get
            {
                return this._installTimeStamp;
            }
            protected set
            {
                this._installTimeStamp = value;
            }
        }

        public ulong LicenseKey
        {
            get
            {
                return this._licKey;
            }
            protected set
            {
                this._licKey = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            protected set
            {
                this._name = value;
            }
        }

        public string Label
        {
            get
            {
                return this._label;
            }
            protected set
            {
                this._label = value;
            }
        }

        public LicenseState State
        {
            get
            {
                return this._state;
            }
            protected set
            {
                this._state = value;
            }
        }

        public int TrialRestDays
        {
            get
            {
                return this._trialRestDays;
            }
            protected set
            {
                this._trialRestDays = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            protected set
            {
                this._enabled = value;
            }
        }

        /// <summary>
        /// Nothing here links the result to State or Enabled; a subclass updates those through the
        /// protected setters.
        /// </summary>
        public abstract bool Validate();

    }
}
