using System;
using Syvetix.Registration;

namespace Syvetix.WizardControl
{
	/// <summary>
	/// The data that a wizard's pages share. A state with Persist set is saved by its factory when
	/// the wizard ends (see WizardFactories.StateSavingBaseFactory), so it must be serializable.
	/// </summary>
	[Serializable]
	public class WizardState
	{
		/// <summary>
		/// Whether the factory saves this state when the wizard ends and loads it the next time.
		/// </summary>
		public bool Persist { get; set; }

		/// <summary>
		/// Who the suite is registered to. Derived states may hide it with their own member.
		/// </summary>
		public RegistrationInfo RegistrationInfo { get; set; }

		/// <summary>
		/// Called just before the state is saved; clear here what must not be written.
		/// </summary>
		public virtual void BeforePersist()
		{
		}
	}
}
