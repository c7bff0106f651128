/*
 * Checks the action and value types that the application's controls build on. The tests cover the
 * order of state changes around a started action, and refusal when the action is unavailable. They
 * also check that change events are raised only when a value actually changes, how hints explain a
 * refused start, two-way enum translation, and how a fractional scan area maps to pixel
 * rectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Xunit;

namespace Rendario.Applications.SAL.Infrastructure.Tests
{
    public class ActionTests
    {
        [Fact]
        public void StartRunsTheActionBetweenItsStateChanges()
        {
            // Each state change and the run itself are recorded in one list, so the assertion
            // checks their relative order and not just that they all happened.
            var seen = new List<string>();
            // The variable is declared before it is assigned so the lambda can read the action's
            // state at the moment it runs, which shows the action runs while in
            // ActionBeingExecuted.
            ActionDefault action = null;
            action = new ActionDefault(() => seen.Add("run in " + action.State));
            action.StateChanged += (sender, e) => seen.Add(e.Value.ToString());

            action.Start();

            Assert.Equal(new[] { "ActionBeingExecuted", "run in ActionBeingExecuted", "ActionStartableSucceeded", "ActionAvailable" }, seen);

            // The exception thrown by the action reaches the caller of Start, yet the action still
            // returns to ActionAvailable, so a failed run does not leave it stuck in the executing
            // state.
            var failing = new ActionDefault(() => { throw new TimeoutException("stage stuck"); });
            Assert.Throws<TimeoutException>(() => failing.Start());
            Assert.Equal(ActionState.ActionAvailable, failing.State);
        }

        [Fact]
        public void StartOnAnUnavailableActionThrowsWithoutRunningIt()
        {
            bool ran = false;
            // The action is made unavailable before any call, so Start must refuse with
            // InvalidOperationException and the flag proves the delegate never ran.
            var action = new ActionDefault(() => ran = true) { IsAvailable = false };

            Assert.Throws<InvalidOperationException>(() => action.Start());
            Assert.False(ran);
        }

        [Fact]
        public void SetIsStartableRaisesIsStartableChangedOnAChangeOnly()
        {
            var action = new ActionDefault(() => { });
            var raised = new List<bool>();
            action.IsStartableChanged += (sender, e) => raised.Add(e.Value);

            action.SetIsStartable(true);
            // A second call with the same value raises no event, so only the first true is
            // recorded.
            action.SetIsStartable(true);
            Assert.True(action.IsStartable);

            // The action is made unavailable around the false call to show that the startable flag
            // and its event still follow SetIsStartable when the action cannot run, and that
            // restoring availability does not set the flag back.
            action.IsAvailable = false;
            action.SetIsStartable(false);
            action.IsAvailable = true;
            Assert.False(action.IsStartable);
            Assert.Equal(new[] { true, false }, raised);
        }

        [Fact]
        public void ActionWithHintTellsWhyItIsNotStartable()
        {
            var action = new ActionWithHint(() => { }, "Scan");
            var hints = new List<string>();
            action.Hint.HintChanged += (sender, e) => hints.Add(e.Value);

            // A startable action gets an empty hint; once it is not startable, the hint names the
            // action and its current state, here ActionAvailable.
            action.SetIsStartable(true);
            action.SetIsStartable(false);

            Assert.Equal(new[] { "", "Action 'Scan' is in ActionAvailable mode." }, hints);
            Assert.Equal("Action 'Scan' is in ActionAvailable mode.", action.Hint.Message);
        }

        [Fact]
        public void ActualValuesRaiseActualValueChangedOnAChangeOnly()
        {
            var value = new ActualValueDefault<string>();
            var strings = new List<string>();
            value.ActualValueChanged += (sender, e) => strings.Add(e.Value);
            // "a" twice raises one event, and the change to null counts as a change and is
            // reported with a null value.
            value.SetValue("a");
            value.SetValue("a");
            value.SetValue(null);
            Assert.Equal(new[] { "a", null }, strings);

            var writable = new ActualValueWritableDefault<int>();
            var ints = new List<int>();
            writable.ActualValueChanged += (sender, e) => ints.Add(e.Value);
            // Writing 0 to a new int value raises nothing, since it already holds the default 0;
            // only the first 5 is reported.
            writable.ActualValue = 0;
            writable.ActualValue = 5;
            writable.ActualValue = 5;
            Assert.Equal(new[] { 5 }, ints);
            Assert.Equal(5, writable.ActualValue);
        }

        [Fact]
        public void IsAvailableWithHintPassesEveryHintOn()
        {
            var item = new IsAvailableWithHint();
            var hints = new List<string>();
            item.Hint.HintChanged += (sender, e) => hints.Add(e.Value);

            // Unlike the actual values, every SetHint call raises HintChanged, even the duplicate,
            // and the item stays available.
            item.SetHint("no detector");
            item.SetHint("no detector");

            Assert.True(item.IsAvailable);
            Assert.Equal("no detector", item.Hint.Message);
            Assert.Equal(new[] { "no detector", "no detector" }, hints);
        }

        [Fact]
        public void EnumTranslatorConvertsBothWaysAndRefusesDuplicates()
        {
            var translator = new EnumTranslator<DayOfWeek, ActionState>();
            translator.Add(DayOfWeek.Monday, ActionState.ActionAvailable);
            translator.Add(DayOfWeek.Tuesday, ActionState.ActionBeingExecuted);

            Assert.Equal(ActionState.ActionBeingExecuted, translator.Convert(DayOfWeek.Tuesday));
            Assert.Equal(DayOfWeek.Monday, translator.Convert(ActionState.ActionAvailable));
            // Wednesday is new, but ActionAvailable is already mapped from Monday, so the reverse
            // direction would be ambiguous and Add throws.
            Assert.Throws<ArgumentException>(() => translator.Add(DayOfWeek.Wednesday, ActionState.ActionAvailable));
        }

        [Fact]
        public void ReducedAreaHelperGivesThePixelsOfTheArea()
        {
            var resolution = new ScanResolution(1000, 768);

            // Each fraction is multiplied by the scan size: 0.25×1000=250, 0.25×768=192,
            // 0.5×1000=500, 0.5×768=384.
            Assert.Equal(new Rectangle(250, 192, 500, 384), ReducedAreaHelper.GetPixelReducedArea(resolution, new Rect(0.25, 0.25, 0.5, 0.5)));
            Assert.Equal(Rectangle.Empty, ReducedAreaHelper.GetPixelReducedArea(resolution, Rect.Empty));
        }
    }
}
