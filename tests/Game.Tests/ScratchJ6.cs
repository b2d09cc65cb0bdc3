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
            w.WriteLine($"frame {Engine.FrameCount} p1 {p1.hp}/{p1.maxHp} e{p1.energy} a{p1.anger} x{p1.transform.position} p2 {p2.hp}/{p2.maxHp} x{p2.transform.position} time {f.timeInt}");
            Input.SetKey(KeyCode.D, true); Engine.Run(100); Input.SetKey(KeyCode.D, false); Engine.Step();
            w.WriteLine($"after walk p1 x{p1.transform.position} p2 x{p2.transform.position} st {p1.GetComponent<ActionManager>().GetCurrentActionStateType()}");
            Input.SetKey(KeyCode.U, true); Engine.Step(); Input.SetKey(KeyCode.U, false);
            for (int i = 0; i < 60; i++) { Engine.Step(); w.WriteLine($"{i} p1 {p1.GetComponent<ActionManager>().GetCurrentActionStateType()} p2 {p2.GetComponent<ActionManager>().GetCurrentActionStateType()} hp {p2.hp} e1 {p1.energy} e2 {p2.energy} a2 {p2.anger} combo {p1.combo} x1 {p1.transform.position.x:F2} x2 {p2.transform.position.x:F2}"); }
            w.WriteLine(string.Join("\n", Engine.Errors));
            File.WriteAllText("/tmp/j6/dump.txt", w.ToString());
        }
    }
}
