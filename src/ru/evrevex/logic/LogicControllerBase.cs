namespace ru.evrevex.logic
{
    /// <summary>
    /// базовый контроллер
    /// </summary>
    public abstract class LogicControllerBase : ILogicController
    {
        /// <summary>
        /// Текущая логика
        /// </summary>
        public virtual ILogic Active { get; set; }

        /// <summary>
        /// Устанавливаем текущую логику
        /// </summary>
        /// <param name="logic"></param>
        public void SetActiveLogic(ILogic logic, params object[] args)
        {
            // The old logic is deactivated and exited before the new one is entered, and both
            // calls receive the same args.
            if (Active != null)
            {
                Active.Active = false;
                Active.OnExit(args);
            }

            Active = logic;

            if (Active != null)
            {
                Active.Active = true;

                Active.OnEnter(args);
            }
        }
    }
}
