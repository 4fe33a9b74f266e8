/*
 * Pins two rules the game's jobs build on. NewWorld rebuilds the static engine on a fresh folder;
 * the first test builds scenes through Engine.RegisterScene and steps the engine to check which
 * singleton components survive a duplicate and a scene load. The second drives an FSM with
 * Recorder actions that log every enter and exit, so the asserted log shows the exact order of
 * transitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.FSM;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rules the jobs rest on: Singleton's keep-first and create-when-absent, the FSM's exit/enter order.</summary>
    public class CoreRulesTests
    {
        /// <summary>
        /// Each call rebuilds the process-wide engine on its own GUID-named temp folder, so saved
        /// data from an earlier test cannot leak in; the log handler is replaced with a no-op to
        /// keep test output quiet.
        /// </summary>
        internal static string NewWorld()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Engine.Reset(dir, 1);
            Engine.LogHandler = s => { };
            return dir;
        }

        [Fact]
        public void SingletonKeepsTheFirstAndCreatesOnlyKeptOnesWhenAbsent()
        {
            NewWorld();
            GameObject first = null, second = null;
            Engine.RegisterScene(0, "First", () =>
            {
                // Two objects with the same singleton component in one scene: the one created
                // first must become Instance and the other must be destroyed.
                first = new GameObject("first", typeof(LoadingManager));
                second = new GameObject("second", typeof(LoadingManager));
            });
            Engine.RegisterScene(1, "Second", () => { });
            Engine.Start();
            // One Step runs the scene builder and the components' startup, so the duplicate check
            // has already happened before the asserts.
            Engine.Step();

            Assert.Same(first.GetComponent<LoadingManager>(), LoadingManager.Instance);
            // Uses UnityEngine.Object's == so a destroyed object compares equal to null;
            // Assert.Null takes an object and would only compare the reference.
            Assert.True(second == null);

            // No PlayerDataManager exists in either scene, so reading Instance creates one on a
            // new object named after the type.
            PlayerDataManager kept = PlayerDataManager.Instance;
            Assert.Equal("PlayerDataManager", kept.gameObject.name);
            // Loading scene 1 destroys scene 0's objects and clears LoadingManager.Instance, while
            // the created PlayerDataManager outlives the load as the same instance.
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            Engine.Step();

            Assert.True(first == null);
            Assert.Null(LoadingManager.Instance);
            Assert.Same(kept, PlayerDataManager.Instance);
        }

        /// <summary>
        /// Logs "enter name" and "exit name"; the optional onEnter hook runs after the log entry,
        /// which lets a test change state from inside OnEnter.
        /// </summary>
        class Recorder : FSMAction
        {
            readonly string name;
            readonly List<string> log;
            public Action onEnter;
            public Recorder(FSMState owner, string name, List<string> log) : base(owner) { this.name = name; this.log = log; }
            public override void OnEnter() { log.Add("enter " + name); if (onEnter != null) onEnter(); }
            public override void OnExit() { log.Add("exit " + name); }
        }

        [Fact]
        public void FsmExitsBeforeEnteringAndAChangeInsideEnterWins()
        {
            List<string> log = new List<string>();
            FSM fsm = new FSM("game");
            FSMState tutorial = fsm.AddState((byte)MasterChief.GameState.Tutorial);
            FSMState preparing = fsm.AddState((byte)MasterChief.GameState.PreparingLevel);
            Recorder jump = new Recorder(tutorial, "tutorial", log);
            jump.onEnter = () => fsm.ChangeToState(preparing);
            tutorial.AddAction(jump);
            preparing.AddAction(new Recorder(preparing, "preparing", log));

            // Trace: Start enters tutorial, whose hook switches to preparing (exit tutorial, enter
            // preparing); the explicit change to the current state then gives exit preparing,
            // enter preparing, so re-entering a state runs both again.
            fsm.Start((byte)MasterChief.GameState.Tutorial);
            fsm.ChangeToState(preparing);

            Assert.Equal(new[] { "enter tutorial", "exit tutorial", "enter preparing", "exit preparing", "enter preparing" }, log);
            Assert.True((MasterChief.GameState)fsm.GetCurrentState() == MasterChief.GameState.PreparingLevel);
        }
    }
}
