// Base of the job tests: the example's demo scene, started as the game starts, driven with the player's commands.
// Captures what the game prints (sounds, Debug, screen) and fails a test when anything is written to Console.Error,
// where the Unity stand-in reports exceptions thrown inside Start/Update/...
using System;
using System.IO;
using System.Linq;
using Domain;
using Example;
using Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public abstract class JobTest : IDisposable
    {
        private readonly TextWriter _out = Console.Out, _error = Console.Error;
        private readonly StringWriter _printed = new(), _errors = new();
        private Commands _commands;

        protected Demo Demo { get; private set; }
        protected InventoryModel Inventory => Demo.Resolve<InventoryModel>();
        protected IReadOnlyGameTime GameTime => Demo.Resolve<IReadOnlyGameTime>();
        protected Vector3 PlayerAt => Demo.Find("Player").transform.position;

        protected JobTest()
        {
            File.Delete("playerprefs.txt");
            Console.SetOut(_printed);
            Console.SetError(_errors);
            Start();
        }

        /// <summary>Builds the demo scene and runs its first frame, as the example's Program does; returns what it printed.</summary>
        protected string Start()
        {
            int from = _printed.GetStringBuilder().Length;
            Demo = DemoScene.Build();
            _commands = new Commands(Demo);
            Host.Frame();
            return _printed.ToString()[from..];
        }

        /// <summary>Runs command lines; returns what they printed. A click on a missing or hidden object fails.</summary>
        protected string Run(params string[] lines)
        {
            int from = _printed.GetStringBuilder().Length;
            foreach (var line in lines) _commands.Execute(line);
            var printed = _printed.ToString()[from..];
            Assert.DoesNotContain("no active ", printed);
            return printed;
        }

        protected string Screen() => Run("screen");

        /// <summary>Reads the open dialogue to its end (the day's has 3 lines, the night's 2).</summary>
        protected string ReadDialogue(int lines) =>
            Run(new[] { "wait 0.3" }.Concat(Enumerable.Repeat("click ContinueButton", lines)).ToArray());

        /// <summary>Plays the day through until the night's dialogue is read and its wave is out.</summary>
        protected string ToNightFight() => ReadDialogue(3) + Run("wait 60") + ReadDialogue(2);

        /// <summary>An item of the demo's recipes (an ingredient or a product) by its title.</summary>
        protected ItemDefinition Item(string title) => Demo.Resolve<CraftRecipeDefinition[]>()
            .SelectMany(r => r.Ingredients.Select(i => i.Item).Append(r.OutputItem)).First(i => i.Title == title);

        /// <summary>Puts an item in the bag, as if brought from an earlier part of the game.</summary>
        protected ItemDefinition Give(string title, int amount = 1)
        {
            var item = Item(title);
            Assert.True(Inventory.TryAdd(item, amount));
            return item;
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) =>
            Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

        protected static int Count(string text, string part) => text.Split(part).Length - 1;

        public void Dispose()
        {
            Demo.Quit();
            File.Delete("playerprefs.txt");
            Console.SetOut(_out);
            Console.SetError(_error);
            Assert.True(_errors.ToString() == "", _errors.ToString());
        }
    }
}
