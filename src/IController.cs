   /**
    * The interface definition for a PureMVC Controller.
    * 
    * <P>
    * In PureMVC, <code>IController</code> implementors assume these responsibilities:</P>
    *
    * <UL>
    * <LI>Initialize a Singleton instance.
    * <LI>Remember which <code>ICommand</code>s have been registered to handle given <code>INotification</code> names.
    * <LI>Register itself as an <code>IObserver</code> with the <code>View</code> for each <code>INotification</code> 
    * that it has an <code>ICommand</code> mapping for.
    * <LI>Create a new instance of the proper <code>ICommand</code> to handle a given <code>INotification</code>
    * when notified by the <code>View</code>.
    * <LI>Call the <code>ICommand</code>'s <code>execute</code>
    * method, passing in the <code>INotification</code>.
    * </UL>
    * 
    * <P>
    * Your application must register <code>ICommands</code> with the <code>IController</code>.
    * </P>
    * 
    * <P>
    * The simplest way is to subclass <code>Facade</code>,
    * and use its <code>initializeController</code> method to add your registrations.
    * </P>
    * 
    * @see org.puremvc.as3.multicore.core.View View
    * @see org.puremvc.as3.multicore.patterns.observer.Observer Observer
    * @see org.puremvc.as3.multicore.patterns.observer.Notification Notification
    * @see org.puremvc.as3.multicore.patterns.command.SimpleCommand SimpleCommand
    * @see org.puremvc.as3.multicore.patterns.command.MacroCommand MacroCommand
    */
   public interface IController {

      /**
       * Register a particular <code>ICommand</code> class as the handler for a particular message.
       * 
       * <P>
       * If an <code>ICommand</code> has previously been registered to handle a the given <code>INotification</code>, then it is replaced.
       * 
       * @param notificationName the name of the <code>INotification</code> to associate the <code>ICommand</code> with
       * @param commandType the Type of the <code>ICommand</code>
       */
      void RegisterCommand ( string messageName, System.Type commandType );

      /**
       * Register commands that implement <code>IViewCommand</code> with this <code>Controller</code>.
       * 
       * <P>
       * Each <code>ICommand</code> is registered as the handler for message
       * names returned by the <code>ICommand</code>'s own <code>ListMessageInterests</code> method. </P>
       * 
       * <P>
       * If an <code>ICommand</code> has previously been registered to handle a particular <code>INotification</code>, then it is replaced.
       * 
       * @param view the <code>IView</code> instance with which to register the commands
       * @param commandNames the commands to register with this view controller 
       */
      void RegisterViewCommand ( IView view, string[] commandNames );

      // <summary>
      //   Execute the <code>ICommand</code> previously registered as the
      //   handler for <code>notificationName</code>.
      // </summary>
      // <param name="notification">the <code>INotification</code> to execute</param>
      void ExecuteCommand ( IMessage message );

      /**
       * Remove a previously registered <code>ICommand</code> to <code>INotification</code> mapping.
       * 
       * @param notificationName the name of the <code>INotification</code> to remove the <code>ICommand</code> mapping for
       */
      void RemoveCommand ( string messageName );

      /**
       * Remove a set of commands from this view controller.
       * 
       * @param view the <code>IView</code> from which to remove the view commands
       * @param commandNames the commands to remove
       */
      void RemoveViewCommand ( IView view, string[] commandNames );

      /**
       * Check if a Command is registered for a given Notification 
       * 
       * @param notificationName
       * @return whether a Command is currently registered for the given <code>notificationName</code>.
       */
      bool HasCommand ( string messageName );

   }
