// Stand-in for the licence manager that the installer sets up (not part of this repository).
// It always refuses: every module is NotValid and disabled, Activate activates nothing and Check
// throws LicenseExpection. No key, date or setting passes it.
using System;
using Calvimex.FrameWork.Licensing;

namespace Calvimex.LicenseManager
{
    public class LicenseValidator : MarshalByRefObject, ILicenseValidator
    {
        private readonly string _modulePrefix;

        public LicenseValidator(string modulePrefix)
        {
            _modulePrefix = modulePrefix;
        }

        public void Check()
        {
            throw new LicenseExpection("No licence for " + _modulePrefix + ": the licence manager is not installed.");
        }

        /// <summary>
        /// Refuses: no module becomes activated.
        /// </summary>
        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        public ILicenseModule GetModule(string name)
        {
            return new RefusedModule(name);
        }

        private class RefusedModule : LicenseModuleBase
        {
            public RefusedModule(string name)
            {
                Name = name;
                State = LicenseState.NotValid;
            }

            public override bool Validate()
            {
                State = LicenseState.NotValid;
                return false;
            }
        }
    }
}
