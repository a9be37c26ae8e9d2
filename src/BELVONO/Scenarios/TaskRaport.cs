/*
 * An immutable task result that records only whether the task was completed correctly, set once in
 * the constructor.
 */
using UniRx;
using UnityEngine;
using BELVONO.Scenarios;
using BELVONO.Scenarios.Events;

namespace BELVONO.Scenarios
{
    public class TaskRaport : IRaport
    {
        public bool CompletedCorrectly { get; private set; }

        public TaskRaport(bool completedCorrectly)
        {
            CompletedCorrectly = completedCorrectly;
        }
    }
}
