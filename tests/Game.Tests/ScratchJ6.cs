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
            Input.SetKey(KeyCode.J, true); Engine.Step(); Input.SetKey(KeyCode.J, false);
            for (int i = 0; i < 40; i++) { Engine.Step(); var am2 = p2.GetComponent<ActionManager>(); var am1 = p1.GetComponent<ActionManager>(); w.Write($"nt {p1.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime:F2} atk {am1.currentAction.IsAttacking()} ");
            w.WriteLine($"{i} p1 {p1.GetComponent<ActionManager>().GetCurrentActionStateType()} p2 {p2.GetComponent<ActionManager>().GetCurrentActionStateType()} hp {p2.hp} x1 {p1.transform.position.x:F2} x2 {p2.transform.position.x:F2}"); }
            w.WriteLine(string.Join("\n", Engine.Errors));
            File.WriteAllText("/tmp/j6/dump.txt", w.ToString());
        }
    }
}
