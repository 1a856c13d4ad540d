using ru.evrevex.advutils;
using ru.evrevex.logic;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// Base of every logic of the game: the controller that runs it and the calls the scene makes.
    /// </summary>
    public abstract class CaptureCastleUnityLogicAdvanced : ILogic, IUnityLogic
    {
        public ILogicController Parent { get; set; }

        public bool Active { get; set; }

        public ILogicControllerAdvanced ParentAdvanced
        {
            get { return Parent as ILogicControllerAdvanced; }
        }

        /// <summary>
        /// The player's progress, kept by the controller.
        /// </summary>
        public CaptureCastleController Controller
        {
            get { return Parent as CaptureCastleController; }
        }

        public virtual void OnEnter(params object[] args)
        {
        }

        public virtual void OnExit(params object[] args)
        {
        }

        public virtual void Btn(params object[] args)
        {
        }

        public virtual void End(params object[] args)
        {
        }

        public virtual void OnUpdate(params object[] args)
        {
        }
    }
}
