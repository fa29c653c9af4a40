using System;

   /**
    * The interface definition for a PureMVC Notification. 
    * 
    * <P>
    * PureMVC does not rely upon underlying event models such 
    * as the one provided with Flash, and ActionScript 3 does 
    * not have an inherent event model.</P>
    * 
    * <P>
    * The Observer Pattern as implemented within PureMVC exists
    * to support event delivery, and because the PureMVC <code>Notifier</code> 
    * and <code>Mediator</code> classes provide you with model-view-controller plumbing, so
    * it saves you from having to do all that boilerplate coding yourself.</P>
    * 
    * <P>
    * the <code>Notification</code> object is the means by which messages are conveyed
    * to parties interested in responding to them. It has a name property that is
    * intended to be set to a public constant, and a body property that can be populated with any type of
    * reference.</P>
    * 
    * @see org.puremvc.as3.multicore.patterns.observer.Notification
    */
   public interface IMessage {

      /**
       * Get the name of the <code>INotification</code> instance. 
       * 
       * <P>
       * No setter, should be set by constructor only</P>
       */
      string Name { get; }

      /**
       * Get the body of the <code>INotification</code> instance.
       */
      object Body { get; set; }

      /// <summary>
      /// Type has a setter, unlike Name, so it can be set or changed after the message is built.
      /// Body is also settable, so a handler sees whatever was assigned last.
      /// </summary>
      string Type { get; set; }

      // <summary> 
      //   Get the String representation of the <code>INotification</code> instance 
      // </summary>
      // <returns>
      //   the string representation of the <code>INotification</code> instance
      // </returns> 
      string ToString ();
   }
