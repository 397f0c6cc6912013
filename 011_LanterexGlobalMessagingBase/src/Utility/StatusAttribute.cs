using System;

namespace Lanterex.GlobalMessaging.Base.Utility
{
    /// <summary>
    /// Used to keep track of the progress of a feature. The status attribute can be applied to a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StatusAttribute : Attribute
    {
        private StatusEnum _status;

        public enum StatusEnum
        {
            /// <summary>
            /// Work is in progress.
            /// </summary>
            WIP,
            /// <summary>
            /// Current feature has been added.
            /// </summary>
            FeatureCompleteNotTested,
            /// <summary>
            /// The feature has been verified as working.
            /// </summary>
            VerifiedWorking
        }

        public StatusEnum Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// This attribute marks the progess of a feature in a class.
        /// </summary>
        public StatusAttribute(StatusEnum status)
        {
            this._status = status;
        }
    }

}
