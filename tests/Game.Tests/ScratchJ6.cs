using System.IO;
using Xunit;
using UnityEngine;
namespace Game.Tests
{
    public class ScratchJ6
    {
        [Fact]
        public void Dump()
        {
            var m = typeof(FightTests).GetMethod("StartFight", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            m.Invoke(null, new object[] { 0, "Yukina", "Claudia" });
            var w = new StringWriter();
            var f = FightSceneController.Instance;
            var p1 = f.player1Go.GetComponent<PlayerEntity>(); var p2 = f.player2Go.GetComponent<PlayerEntity>();
            Input.SetKey(KeyCode.D, true); Engine.Run(100); Input.SetKey(KeyCode.D, false); Engine.Step();
            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Run(5);
            Input.SetKey(KeyCode.U, true); Engine.Step(); Input.SetKey(KeyCode.U, false);
            for (int i = 0; i < 100; i++) { Engine.Step(); if (i==60) {Input.SetKey(KeyCode.J, true); Engine.Step(); Input.SetKey(KeyCode.J, false);} w.WriteLine($"{i} p1 {p1.GetComponent<ActionManager>().GetCurrentActionStateType()} p2 {p2.GetComponent<ActionManager>().GetCurrentActionStateType()} last {p2.GetComponent<ActionManager>().LastMovementCommand} hp {p2.hp} x1 {p1.transform.position.x:F2} x2 {p2.transform.position.x:F2} border {p2.GetComponent<ActionManager>().isBorder}"); }
            w.WriteLine(string.Join("\n", Engine.Errors));
            File.WriteAllText("/tmp/j6/dump.txt", w.ToString());
        }
    }
}
