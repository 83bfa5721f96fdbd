// Stand-in for PlayMaker, the finite-state-machine add-on of Unity, which cannot be had here. It holds
// only the members that the project's actions call, and an Fsm that a host (the example or the tests)
// fills with named states, their actions and transitions by event name, then starts and updates once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	// The attributes only describe a field or an action to an editor: here they do nothing.
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}

	public class RequiredFieldAttribute : Attribute
	{
	}

	public class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type)
		{
		}
	}

	public class ActionSectionAttribute : Attribute
	{
		public ActionSectionAttribute(string section)
		{
		}
	}

	public class HasFloatSliderAttribute : Attribute
	{
		public HasFloatSliderAttribute(float minValue, float maxValue)
		{
		}
	}

	public enum UIHint
	{
		Variable,
		Layer
	}

	public class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint)
		{
		}
	}

	// A None variable (UseVariable set, no variable named) still holds a Value of its own.
	public abstract class NamedVariable
	{
		public bool UseVariable { get; set; }

		public bool IsNone
		{
			get { return this.UseVariable; }
		}
	}

	public abstract class NamedVariable<T> : NamedVariable
	{
		public T Value { get; set; }
	}

	public class FsmFloat : NamedVariable<float>
	{
		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat { Value = value };
		}
	}

	public class FsmInt : NamedVariable<int>
	{
		public static implicit operator FsmInt(int value)
		{
			return new FsmInt { Value = value };
		}
	}

	public class FsmBool : NamedVariable<bool>
	{
		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool { Value = value };
		}
	}

	public class FsmString : NamedVariable<string>
	{
		public static implicit operator FsmString(string value)
		{
			return new FsmString { Value = value };
		}
	}

	public class FsmVector2 : NamedVariable<Vector2>
	{
		public static implicit operator FsmVector2(Vector2 value)
		{
			return new FsmVector2 { Value = value };
		}
	}

	public class FsmVector3 : NamedVariable<Vector3>
	{
		public static implicit operator FsmVector3(Vector3 value)
		{
			return new FsmVector3 { Value = value };
		}
	}

	public class FsmColor : NamedVariable<Color>
	{
		public static implicit operator FsmColor(Color value)
		{
			return new FsmColor { Value = value };
		}
	}

	public class FsmGameObject : NamedVariable<GameObject>
	{
		public static implicit operator FsmGameObject(GameObject value)
		{
			return new FsmGameObject { Value = value };
		}
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject = new FsmGameObject();
	}

	public class FsmEvent
	{
		public FsmEvent(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }

		public GameObject Owner
		{
			get { return this.Fsm.GameObject; }
		}

		// A finished action gets no more OnUpdate calls until its state is entered again.
		public bool Finished { get; internal set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public void Finish()
		{
			this.Finished = true;
		}
	}

	internal class FsmState
	{
		internal readonly string name;
		internal readonly FsmStateAction[] actions;
		internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		internal bool loaded;

		internal FsmState(string name, FsmStateAction[] actions)
		{
			this.name = name;
			this.actions = actions;
		}
	}

	public class Fsm
	{
		private readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
		private FsmState activeState;
		// Counts state changes, so that a loop over a state's actions stops once an event has left it.
		private int switches;

		public Fsm(GameObject owner)
		{
			this.GameObject = owner;
		}

		public GameObject GameObject { get; private set; }

		public string ActiveStateName
		{
			get { return this.activeState == null ? null : this.activeState.name; }
		}

		public void AddState(string name, params FsmStateAction[] actions)
		{
			foreach (FsmStateAction action in actions)
			{
				action.Fsm = this;
			}
			this.states[name] = new FsmState(name, actions);
		}

		public void AddTransition(string fromState, string eventName, string toState)
		{
			this.states[fromState].transitions[eventName] = toState;
		}

		public void Start(string startState)
		{
			this.EnterState(this.states[startState]);
		}

		public void Update()
		{
			int at = this.switches;
			foreach (FsmStateAction action in this.activeState.actions)
			{
				if (!action.Finished)
				{
					action.OnUpdate();
				}
				if (this.switches != at)
				{
					return;
				}
			}
		}

		// Follows the active state's transition for this event, if it has one.
		public void Event(FsmEvent fsmEvent)
		{
			string toState;
			if (fsmEvent != null && this.activeState.transitions.TryGetValue(fsmEvent.Name, out toState))
			{
				this.EnterState(this.states[toState]);
			}
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
			{
				return null;
			}
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? this.GameObject : ownerDefault.GameObject.Value;
		}

		private void EnterState(FsmState state)
		{
			this.activeState = state;
			int at = ++this.switches;
			if (!state.loaded)
			{
				state.loaded = true;
				foreach (FsmStateAction action in state.actions)
				{
					FillNullVariables(action);
				}
			}
			foreach (FsmStateAction action in state.actions)
			{
				action.Finished = false;
			}
			foreach (FsmStateAction action in state.actions)
			{
				action.OnEnter();
				if (this.switches != at)
				{
					return;
				}
			}
		}

		// As when PlayMaker loads an FSM: a variable field left null becomes a None variable, and a
		// null game object field the owner.
		private static void FillNullVariables(FsmStateAction action)
		{
			foreach (FieldInfo field in action.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.GetValue(action) != null)
				{
					continue;
				}
				if (typeof(NamedVariable).IsAssignableFrom(field.FieldType))
				{
					NamedVariable variable = (NamedVariable)Activator.CreateInstance(field.FieldType);
					variable.UseVariable = true;
					field.SetValue(action, variable);
				}
				else if (field.FieldType == typeof(FsmOwnerDefault))
				{
					field.SetValue(action, new FsmOwnerDefault());
				}
			}
		}
	}
}

namespace HutongGames.PlayMaker.Actions
{
	public static class ActionHelpers
	{
		// One bit a listed layer; no layer listed means every layer.
		public static int LayerArrayToLayerMask(FsmInt[] layers, bool invert)
		{
			if (layers.Length == 0)
			{
				return ~0;
			}
			int mask = 0;
			foreach (FsmInt layer in layers)
			{
				mask |= 1 << layer.Value;
			}
			return invert ? ~mask : mask;
		}
	}
}
