/*
 * Tests the wizard control with a two-page factory and a small serializable state. The state
 * records each page setup and decides whether the first page may be left. One test drives Next,
 * Back and a final Next past the last page. It checks the shown pages, the order and direction of
 * setups, and that the quit event reports Next. The other resizes the host form and checks that
 * exactly three buttons stay visible inside the wizard at each size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syvetix.WizardControl;
using Syvetix.WizardControl.WizardFactories;
using Xunit;

namespace Syvetix.Tests.WizardControl
{
    public class WizardControlTests
    {
        [Serializable]
        public class TestState : WizardState
        {
            /// <summary>
            /// FirstPage.WizLeavingPage returns this value; false makes Next stay on the first
            /// page.
            /// </summary>
            public bool MayLeaveFirst = true;
            /// <summary>
            /// Each entry is the page name plus the direction, appended in setup order.
            /// </summary>
            public List<string> Setups = new List<string>();
        }

        public class FirstPage : WizardPage
        {
            public override void WizSetupPage(NavigationDirection nd) { ((TestState)State).Setups.Add("First " + nd); }
            public override bool WizLeavingPage(NavigationDirection nd) { return ((TestState)State).MayLeaveFirst; }
        }

        public class SecondPage : WizardPage
        {
            public override void WizSetupPage(NavigationDirection nd) { ((TestState)State).Setups.Add("Second " + nd); }
        }

        private class TwoPages : DefaultWizardFactory
        {
            public TwoPages(TestState state) : base(state) { }
            public override WizardPage GetFirst() { return GetCachedPage("FirstPage"); }
            /// <summary>
            /// After SecondPage there is no next page, so Next there ends the wizard. The first
            /// test expects OnWizardQuit to report WizardButton.Next at that point.
            /// </summary>
            public override WizardPage GetNext(string id) { return id == "FirstPage" ? GetCachedPage("SecondPage") : null; }
        }

        private static void Click(Syvetix.WizardControl.WizardControl wizard, string text)
        {
            // Looks one level into the wizard's child controls for the button whose text matches
            // once the & mnemonic markers are removed. Single throws if none or several match, and
            // DoEvents lets the click take effect before the caller checks.
            wizard.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text.Replace("&", "") == text).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NextBackAndFinishWalkThePagesAndEndTheWizard()
        {
            var state = new TestState();
            var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
            var quits = new List<WizardButton>();
            wizard.OnWizardQuit += (sender, button) => quits.Add(button);
            using (var form = new Form())
            {
                form.Controls.Add(wizard);
                wizard.Init(new TwoPages(state));
                form.Show();
                Application.DoEvents();
                Assert.IsType<FirstPage>(wizard.CurrentPage);

                // A refused Next adds no setup entry, so the expected list below has only one
                // "First Next" before "Second Next".
                state.MayLeaveFirst = false;
                wizard.ClickNextButton();
                Assert.IsType<FirstPage>(wizard.CurrentPage);
                state.MayLeaveFirst = true;
                wizard.ClickNextButton();
                Assert.IsType<SecondPage>(wizard.CurrentPage);
                Click(wizard, "< Back");
                Assert.IsType<FirstPage>(wizard.CurrentPage);
                wizard.ClickNextButton();
                wizard.ClickNextButton();

                // Trace: Init sets up the first page with Next, the refused Next adds nothing,
                // then come Next, Back (recorded as Previous) and Next. The last Next quits
                // without setting up any page.
                Assert.Equal(new[] { "First Next", "Second Next", "First Previous", "Second Next" }, state.Setups);
                Assert.Equal(WizardButton.Next, quits.Single());
            }
        }

        [Fact]
        public void TheVisibleButtonsLieInsideTheControlAsTheFormSizesIt()
        {
            var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill, HelpAvailable = true };
            wizard.DefaultDisplayButtons = new[] { WizardButton.Back, WizardButton.Next, WizardButton.Help };
            using (var form = new Form { AutoScaleBaseSize = new System.Drawing.Size(5, 13), ClientSize = new System.Drawing.Size(542, 386) })
            {
                form.Controls.Add(wizard);
                wizard.Init(new TwoPages(new TestState()));
                form.Show();
                Application.DoEvents();
                foreach (var size in new[] { form.ClientSize, new System.Drawing.Size(900, 500) })
                {
                    form.ClientSize = size;
                    Application.DoEvents();
                    var buttons = wizard.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Where(b => b.Visible).ToList();
                    Assert.Equal(3, buttons.Count);
                    // Mapping each button's rectangle to screen and back into wizard coordinates
                    // makes nested panels irrelevant. The failure message names the button and its
                    // bounds.
                    Assert.All(buttons, b => Assert.True(wizard.ClientRectangle.Contains(wizard.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))), b.Text + " " + b.Bounds));
                }
            }
        }
    }
}
