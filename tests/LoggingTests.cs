/*
 * Checks that calls into the object model, proxied interfaces and background work are written to
 * the trace log with the expected categories and text. Each test captures the log with LogCapture
 * for its duration. Tests that read lines written on other threads poll with a time limit. The
 * tests also cover the one-line exception format and how an asynchronous action ends and logs its
 * failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Rendario.Applications.SAL.Infrastructure.Tests
{
    public class LoggingTests
    {
        public interface ICalculator
        {
            int Divide(int dividend, int divisor);
        }

        public class Calculator : ICalculator
        {
            public int Divide(int dividend, int divisor)
            {
                return dividend / divisor;
            }
        }

        /// <summary>
        /// Stage opens the protected logging helpers and the held object-model object to the tests.
        /// </summary>
        private class Stage : ObjectModelObject
        {
            public Stage(ISessionInformation sessionInfo, string objectName) : base(sessionInfo, objectName) { }

            public Stage(object objectModelObject, string objectName) : base(objectModelObject, objectName) { }

            public object Lookup()
            {
                return this.OMObject;
            }

            public void Move()
            {
                this.LogObjectModelMethodCall("Move", "1, 2");
                this.LogObjectModelPropertyGet("X", "1");
                this.LogObjectModelPropertySet("X", "2");
            }
        }

        [Fact]
        public void ObjectModelObjectsLogUnderTheirCategoryWithOriginatorSal()
        {
            using (var log = new LogCapture())
            {
                // Built from session information, the object logs that it fetched an object and
                // holds none of its own, so Lookup gives null.
                var stage = new Stage((ISessionInformation)null, "Stage");
                Assert.Null(stage.Lookup());
                stage.Move();

                // Each line has a category prefix and ends with the originator Sal; method calls,
                // gets and sets each have their own format.
                Assert.Equal(new[]
                {
                    "General: Object model get object 'Stage' {originator=Sal}",
                    "MethodInvocation: ObjectModel call: Stage.Move(1, 2) {originator=Sal}",
                    "MethodInvocation: ObjectModel call: Stage.X get:1 {originator=Sal}",
                    "MethodInvocation: ObjectModel call: Stage.X = 2 {originator=Sal}"
                }, log.Lines);
            }

            // Built from an existing object, the Stage holds that same instance.
            object handedIn = new object();
            Assert.Same(handedIn, new Stage(handedIn, "Stage").Lookup());
        }

        [Fact]
        public void ProxyLogsEachCallAndPassesExceptionsThrough()
        {
            using (var log = new LogCapture())
            {
                var helper = new SalProxyHelper<Calculator, ICalculator>(new Calculator());

                // Calls on ClassInstance bypass the proxy and write nothing to the log.
                Assert.Equal(3, helper.ClassInstance.Divide(6, 2));
                Assert.Empty(log.Lines);
                Assert.Equal(3, helper.Proxy.Divide(6, 2));
                // The proxy logs the call that throws as well and lets DivideByZeroException reach
                // the caller, so two logged Divide calls are counted.
                Assert.Throws<DivideByZeroException>(() => helper.Proxy.Divide(1, 0));
                Assert.Equal(2, log.Lines.Count(line => line.Contains("ICalculator.Divide")));
            }
        }

        [Fact]
        public void FaultedTaskReachesTheExceptionPolicyLog()
        {
            using (var log = new LogCapture())
            {
                // The task faults on a pool thread, so the log line appears later and the test
                // polls for up to five seconds rather than asserting at once.
                Task.Run(() => { throw new InvalidOperationException("beam blanked"); }).LogExceptions();

                Assert.True(SpinWait.SpinUntil(() => log.Lines.Any(line =>
                    line.StartsWith("SalInterfaceExceptionPolicy: ") && line.Contains("System.InvalidOperationException") && line.Contains("beam blanked")), 5000));
            }
        }

        [Fact]
        public void MinimalTextExceptionFormatterWritesOneLine()
        {
            var writer = new StringWriter();

            new MinimalTextExceptionFormatter(writer, new InvalidOperationException("outer", new Exception("inner"))).Format();

            // The inner exception is left out and nothing follows the message, so the output is
            // one line.
            Assert.Equal("Exception occurred. Type='System.InvalidOperationException' Message='outer'", writer.ToString());
        }

        [Fact]
        public void StartAsyncRunsTheActionAndEndsAvailable()
        {
            var ended = new ManualResetEventSlim();
            bool ran = false;
            var action = new ActionAsyncWithHint(() => ran = true);
            // StartAsync returns before the action ends, so the test waits for the state to return
            // to ActionAvailable.
            action.StateChanged += (sender, e) => { if (e.Value == ActionState.ActionAvailable) ended.Set(); };

            action.StartAsync();

            Assert.True(ended.Wait(5000));
            Assert.True(ran);
        }

        [Fact]
        public void StartAsyncLogsAnActionThatThrows()
        {
            using (var log = new LogCapture())
            {
                var action = new ActionAsyncWithHint(() => { throw new TimeoutException("stage stuck"); });

                action.StartAsync();

                // A throwing action does not surface to the caller; its exception is logged by the
                // exception policy and the action still ends available.
                Assert.True(SpinWait.SpinUntil(() => log.Lines.Any(line => line.StartsWith("SalInterfaceExceptionPolicy: ") && line.Contains("stage stuck")), 5000));
                Assert.Equal(ActionState.ActionAvailable, action.State);
            }
        }
    }
}
