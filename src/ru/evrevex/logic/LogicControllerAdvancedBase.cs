/*
 * Keeps a registry of logics by name on top of LogicControllerBase. Add attaches each logic to
 * this controller, and SetActiveLogic switches to one by name. DoGlobalEvent wraps an event name
 * and arguments into LogicEventArgs and raises OnGlobalEvent for whoever listens. The remaining
 * controller hooks do nothing by default.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.advutils;
using UnityEngine;

namespace ru.evrevex.logic
{
    /**
	 * Контроллер с дополнительной функциональностью
	 **/
    public abstract class LogicControllerAdvancedBase : LogicControllerBase, ILogicController, ILogicControllerAdvanced, IEnumerable
    {

        /// <summary>
        /// логики
        /// </summary>
        Dictionary<string, ILogic> logics = new Dictionary<string, ILogic>();

        #region ILogicControllerAdvanced Members

        /// <summary>
        /// Событие для глобальных сообщений
        /// </summary>
        public virtual event DLogicEvent OnGlobalEvent;

        /// <summary>
        /// кинуть событие
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="args">данные</param>
        public virtual void DoGlobalEvent(object sender, LogicEventArgs args)
        {
            // Raising needs a subscriber: with none, OnGlobalEvent is null and this call throws a
            // NullReferenceException.
            OnGlobalEvent(sender, args);
        }

        /// <summary>
        /// кинуть событие
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="event_name">название</param>
        public virtual void DoGlobalEvent(object sender, string event_name)
        {
            // The name-only overload sends an empty argument array.
            DoGlobalEvent(sender, new LogicEventArgs(event_name, new object[0]));
        }

        /// <summary>
        /// кинуть событие
        /// </summary>
        /// <param name="sender">отправиель</param>
        /// <param name="event_name">название</param>
        /// <param name="args">данные</param>
        public virtual void DoGlobalEvent(object sender, string event_name, params object[] args)
        {
            DoGlobalEvent(sender, new LogicEventArgs(event_name, args));
        }

        /// <summary>
        /// Looks the name up and defers to the base switch, which calls OnExit on the current logic
        /// and then OnEnter on the new one, both with args. An unknown name throws
        /// KeyNotFoundException, and an empty name leaves no logic active.
        /// </summary>
        public void SetActiveLogic(string name, params object[] args)
        {
            Debug.LogWarning( name );
            base.SetActiveLogic(name == string.Empty ? null : logics[name], args);
        }

        public virtual ILogic this[string name]
        {
            get
            {
                // Throws KeyNotFoundException for a name that was never added.
                return logics[name];
            }
        }

        /// <summary>
        /// удалить логику
        /// </summary>
        /// <param name="name">название</param>
        public void Remove(string name)
        {
            logics.Remove(name);
        }

        /// <summary>
        /// добавить логику
        /// </summary>
        /// <param name="name">название</param>
        /// <param name="logic">логику</param>
        public void Add(string name, ILogic logic)
        {
            // Parent is set before insertion, so a duplicate name still reassigns Parent even
            // though Dictionary.Add then throws ArgumentException.
            logic.Parent = this;
            logics.Add(name, logic);
        }

        public IUnityLogic UnityActive
        {
            get
            {
                // Null when nothing is active or when the active logic is not an IUnityLogic.
                return Active as IUnityLogic;
            }
        }


        public int Count
        {
            get { return logics.Count; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Each entry is a name and logic pair.
            return logics.GetEnumerator();
        }

        #endregion


        #region ILogicController Members


        /// <summary>
        /// Do, Init, OnUpdate and Refresh are empty defaults for derived controllers to override.
        /// </summary>
        public virtual void Do(params object[] args)
        {

        }

        public virtual void Init()
        {

        }


        public virtual void OnUpdate(params object[] args)
        {

        }


        public virtual void Refresh()
        {

        }

        #endregion
    }
}
