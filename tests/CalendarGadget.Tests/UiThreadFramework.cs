/*
 * Replaces xUnit's executor so that every test case runs on one dedicated STA thread. RunTestCases
 * starts a background thread that installs a QueueContext and then drains a blocking queue. The
 * base test run is the first action queued. Any continuation posted to the context is queued
 * behind it and runs on that same thread. The assembly attributes register this framework and turn
 * off parallel test collections.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("CalendarGadget.Tests.UiThreadFramework", "CalendarGadget.Tests")]
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CalendarGadget.Tests
{
    /// <summary>
    /// Runs every test, one after the other, on one thread: under Mono a window's events reach
    /// only the thread that made it, and the program's windows live as long as the test run.
    /// </summary>
    public class UiThreadFramework : XunitTestFramework
    {
        public UiThreadFramework(IMessageSink messageSink)
            : base(messageSink)
        {
        }

        protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName)
        {
            // The framework's source information provider and diagnostic sink are passed straight
            // through to the custom executor.
            return new Executor(assemblyName, SourceInformationProvider, DiagnosticMessageSink);
        }

        private sealed class Executor : XunitTestFrameworkExecutor
        {
            public Executor(AssemblyName assemblyName, ISourceInformationProvider sourceInformationProvider, IMessageSink diagnosticMessageSink)
                : base(assemblyName, sourceInformationProvider, diagnosticMessageSink)
            {
            }

            protected override void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
            {
                BlockingCollection<Action> queue = new BlockingCollection<Action>();
                Thread thread = new Thread(() =>
                {
                    // The context is set before any action runs, so continuations inside the test
                    // run are posted back to this queue.
                    SynchronizationContext.SetSynchronizationContext(new QueueContext(queue));
                    foreach (Action action in queue.GetConsumingEnumerable())
                        action();
                });
                // The queue is never marked complete, so this loop never ends; being a background
                // thread keeps it from holding the process open.
                thread.IsBackground = true;
                // Windows Forms windows and dialogs need a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                queue.Add(() => base.RunTestCases(testCases, executionMessageSink, executionOptions));
            }
        }

        /// <summary>
        /// Sends every continuation of the run back to the one thread.
        /// </summary>
        private sealed class QueueContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue;

            public QueueContext(BlockingCollection<Action> queue)
            {
                this.queue = queue;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                // The callback is queued rather than run inline, so it runs after the current
                // action finishes, in posting order.
                queue.Add(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                // Returning the same instance makes every copy share the one queue and thread.
                return this;
            }
        }
    }
}
