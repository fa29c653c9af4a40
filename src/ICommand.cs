   /**
    * The interface definition for a PureMVC Command.
    * 
    * <P>
    * In PureMVC, <code>ICommand</code> implementors follow the 'Command
    * and Controller' strategy, and assume these responsibilities:
    * </P>
    * 
    * <UL>
    * <LI>Remain stateless, so that they may be reused by <code>IController</code> implementors
    * regardless of the view context. The <code>Execute</code> method will be
    * passed an <code>INotification</code> which will allow an <code>ICommand</code> to get access
    * to any view components or app model it needs.</LI>
    * </UL>
    * 
    * <P>
    * 
    * @see org.puremvc.as3.multicore.core.Controller Controller
    * @see org.puremvc.as3.multicore.patterns.facade.Facade.registerCommand() Facade.registerCommand()
    */
   public interface ICommand {
      /**
       * Execute the <code>ICommand</code>'s logic to handle a given <code>INotification</code>.
       * 
       * @param notification an <code>INotification</code> to handle.
       */
      void Execute ( IMessage message );
   }
