using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// What the factories share: the states that pages can ask for by StateName, saving them at
	/// the end of the wizard, and pages created by class name and kept.
	/// </summary>
	public abstract class BaseWizardFactory : IWizardFactory
	{
		private readonly Dictionary<string, WizardPage> pages = new Dictionary<string, WizardPage>();

		public abstract WizardState GetState();

		public abstract WizardPage GetFirst();

		public abstract WizardPage GetNext(string currentPageId);

		/// <summary>
		/// Every state this factory holds, the main one (GetState) first.
		/// </summary>
		public virtual WizardState[] GetStates()
		{
			return new WizardState[] { GetState() };
		}

		/// <summary>
		/// The first state whose type, or one of whose base types, is named stateName; the main
		/// state when none is (or stateName is empty).
		/// </summary>
		public WizardState FindState(string stateName)
		{
			if (!string.IsNullOrEmpty(stateName))
			{
				foreach (WizardState state in GetStates())
				{
					for (Type t = state != null ? state.GetType() : null; t != null; t = t.BaseType)
					{
						if (t.Name == stateName)
						{
							return state;
						}
					}
				}
			}
			return GetState();
		}

		/// <summary>
		/// Saves each state that has Persist set (see StateSavingBaseFactory).
		/// </summary>
		public void SaveState()
		{
			foreach (WizardState state in GetStates())
			{
				WizardStateStore.Save(state);
			}
		}

		/// <summary>
		/// The page whose class has this simple name, created on first use and kept. The class is
		/// looked for in this factory's assembly, then in the wizard framework's; a class in the
		/// factory's own namespace wins over one of the same name elsewhere.
		/// </summary>
		protected WizardPage GetCachedPage(string name)
		{
			WizardPage page;
			if (pages.TryGetValue(name, out page) && !page.IsDisposed)
			{
				return page;
			}
			Type type = FindPageType(name);
			if (type == null)
			{
				throw new InvalidOperationException("There is no wizard page class named " + name + ".");
			}
			page = (WizardPage)Activator.CreateInstance(type);
			pages[name] = page;
			return page;
		}

		private Type FindPageType(string name)
		{
			Type found = null;
			Assembly own = GetType().Assembly;
			Assembly framework = typeof(WizardPage).Assembly;
			foreach (Assembly assembly in own == framework ? new[] { own } : new[] { own, framework })
			{
				foreach (Type t in LoadableTypes(assembly))
				{
					if (t.Name == name && !t.IsAbstract && typeof(WizardPage).IsAssignableFrom(t))
					{
						if (t.Namespace == GetType().Namespace)
						{
							return t;
						}
						if (found == null)
						{
							found = t;
						}
					}
				}
			}
			return found;
		}

		private static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				List<Type> types = new List<Type>();
				foreach (Type t in ex.Types)
				{
					if (t != null)
					{
						types.Add(t);
					}
				}
				return types;
			}
		}
	}
}
