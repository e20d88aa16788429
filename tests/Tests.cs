// Starts the program through BaltieProjectForm.Main(), one run per case.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaltieProject;
using SGP.Baltie;
using SGP.XSpace;

static class Tests
{
   static int passed, failed;

   static void Check(bool ok, string what)
   {
      if (ok) passed++;
      else
      {
         failed++;
         Console.WriteLine("FAIL: " + what);
      }
   }

   /// <summary>Runs Main; every half second a helper acts on the open form until Main returns.</summary>
   static BaltieForm Run(Action<BaltieForm> act)
   {
      BaltieForm form = null;
      var done = new ManualResetEvent(false);
      var helper = new Thread(() =>
      {
         // WaitOne returns true once done is set, so the helper stops; the cached form is reused
         // for every later act.
         while (!done.WaitOne(500))
            if ((form = form ?? Application.OpenForms.OfType<BaltieForm>().FirstOrDefault()) != null) act(form);
      });
      helper.Start();
      BaltieProjectForm.Main();
      done.Set();
      helper.Join();
      return form;
   }

   static int Main()
   {
      // Keys pressed all along; only one after the build ends it.
      BaltieForm f = Run(_ => Process.Start("xdotool", "search --name Baltie key --window %1 space").WaitForExit());
      var o = f.BaltieSpace.Objects;
      Check(f.Text == "3D sídliště - SGP Baltie 4 C#", "title");
      // 224 + 4 × 14 = 280.
      Check(o.Count == 280 && o.Count(x => x.Name == "SGP.48.sgpm") == 224
         && new[] { 45, 41, 40, 44 }.All(n => o.Count(x => x.Name == "SGP." + n + ".sgpm") == 14), "objects by model");
      var cells = o.Select(x => new { x.X, x.Y, x.Z }).Distinct().ToList();
      // X from 1 to 26 with (X-1)%4<2 gives seven pairs of columns. Seven towers of 2 × 2 × 5
      // cells make 140, so the distinct count of 140 means every such cell was filled.
      Check(cells.Count == 140 && cells.All(c => c.X > 0 && c.X < 27 && (c.X - 1) % 4 < 2
         && c.Y > 0 && c.Y < 3 && c.Z >= 0 && c.Z < 5), "140 cells of seven towers");

      // Closing mid-build ends the animation with no dialog.
      bool closed = false;
      f = Run(g =>
      {
         // The helper keeps ticking after the close, so the flag keeps Close from being invoked
         // twice.
         if (!closed && g.BaltieSpace.Objects.Count > 0)
         {
            closed = true;
            g.Invoke((MethodInvoker)g.Close);
         }
      });
      Check(f.BaltieSpace.Objects.Count < 280, "close stops the build");
      // A hung animation thread fails here after five seconds instead of blocking the run.
      Check(Task.Run(XSpace.JoinAnimationThreads).Wait(5000), "animation thread ends");

      Console.WriteLine(passed + " passed, " + failed + " failed");
      // The failure count is the exit code, so zero means every check passed.
      return failed;
   }
}
