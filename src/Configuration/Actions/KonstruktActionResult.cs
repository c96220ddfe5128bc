/*
 * Result of running an action, shaped for serialization under lowercase member names. It carries a
 * success flag, an optional notification with a title and description, and an object payload that
 * only derived classes can set.
 */
using System.Runtime.Serialization;

namespace Konstrukt.Configuration.Actions
{
    [DataContract(Name = "result", Namespace = "")]
    public class KonstruktActionResult
    {
        [DataMember(Name = "success")]
        public virtual bool Success { get; protected set; }

        [DataMember(Name = "notification")]
        public virtual KonstruktActionNotification Notification { get; set; }

        /// <summary>
        /// The setter is protected and both base constructors leave this null; derived results such
        /// as the delete result fill it.
        /// </summary>
        [DataMember(Name = "payload")]
        public virtual object Payload { get; protected set; }

        public KonstruktActionResult(bool success)
        {
            this.Success = success;
        }

        public KonstruktActionResult(bool success, KonstruktActionNotification notification)
        {
            this.Success = success;
            this.Notification = notification;
        }
    }

    public class KonstruktActionNotification
    {
        [DataMember(Name = "title")]
        public virtual string Title { get; protected set; }

        [DataMember(Name = "description")]
        public virtual string Description { get; protected set; }

        /// <summary>
        /// Description defaults to null, so a notification may carry only a title.
        /// </summary>
        public KonstruktActionNotification(string title, string description = null)
        {
            this.Title = title;
            this.Description = description;
        }
    }
}
