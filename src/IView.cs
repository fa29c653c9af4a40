   /**
    * The interface definition for a PureMVC View.
    * 
    * <P>
    * In PureMVC, <code>IView</code> implementors assume these responsibilities:</P>
    *
    * <UL>
    * <LI>Maintain a cache of <code>IMediator</code> instances.
    * <LI>Provide methods for registering, retrieving, and removing <code>IMediators</code>.
    * </UL>
    * 
    * <P>
    * The <code>View</code> is not typically subclassed, unless you need to
    * override the default behavior which is that, once registered, a <code>IMediator</code>
    * may not be replaced.</P>
    * 
    * @see org.puremvc.as3.multicore.patterns.mediator.Mediator Mediator
    */
   public interface IView {

      /**
       * To listen message when use IObserver attribute
       */     
      void OnMessage(IMessage message);
   }
