/*
 * Start hands every BreakdownPoint in the scene to the BreakdownManager, sets up all tasks and
 * subscribes to their completions, and only then starts the first task. Each frame, Update
 * advances the current task and moves to the next one once it is completed.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// Runs a scenario: applies the scene's breakdowns and sets up the tasks, then runs them in
    /// order, keeping each task's raport.
    /// </summary>
    [RequireComponent(typeof(BreakdownManager))]
    public class ScenarioRunner : MonoBehaviour
    {
        public List<Task> tasks = new List<Task>();

        private List<TaskRaport> raports = new List<TaskRaport>();
        private int next;

        public Task CurrentTask { get; private set; }
        public IReadOnlyList<TaskRaport> Raports => raports;

        private void Start()
        {
            GetComponent<BreakdownManager>().Initialize(FindObjectsOfType<BreakdownPoint>().Cast<IBreakdownPoint>().ToList());
            foreach (Task task in tasks)
            {
                task.SetupProcess();
                // Every task is subscribed before any starts, so a task force-completed before its
                // turn still gets its raport recorded.
                task.CompletedStream.Subscribe(raport =>
                {
                    raports.Add(raport);
                    Debug.Log("Task completed: " + task.name + (raport.CompletedCorrectly ? "" : " (incorrectly)"));
                });
            }
            StartNext();
        }

        private void Update()
        {
            if (CurrentTask == null)
                return;
            if (!CurrentTask.IsCompleted)
                CurrentTask.UpdateProcess();
            // Checked again after the update, since UpdateProcess can complete the task; the next
            // task then starts in the same frame.
            if (CurrentTask.IsCompleted)
                StartNext();
        }

        private void StartNext()
        {
            // next only grows, so each task starts at most once. After the last task, CurrentTask
            // stays null and Update does nothing.
            CurrentTask = next < tasks.Count ? tasks[next++] : null;
            if (CurrentTask != null)
                CurrentTask.StartProcess();
            else
                Debug.Log("Scenario finished: " + raports.Count(raport => raport.CompletedCorrectly) + "/" + raports.Count + " tasks completed correctly");
        }
    }
}
