// Plain stand-in for the SGP Baltie 4 C# library (the maker's engine and renderer), written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SGP.XUtility
{
   /// <summary>An animation thread; Abort makes its next action throw.</summary>
   public interface IXThread
   {
      void Abort();
   }

   public class XThreadAbortException : Exception
   {
   }
}

namespace SGP.XSpace
{
   using SGP.XUtility;

   /// <summary>A conjured object.</summary>
   public class XObject
   {
      public int X, Y, Z;
      public string Name;
   }

   /// <summary>The 3D space: conjured objects in order and the animation threads.</summary>
   public class XSpace
   {
      public readonly List<XObject> Objects = new List<XObject>();
      public Control View;
      static readonly List<Thread> threads = new List<Thread>();
      [ThreadStatic] static XThread current;

      class XThread : IXThread
      {
         public volatile bool Aborted;
         public void Abort() => Aborted = true;
      }

      /// <summary>Starts run on a background animation thread.</summary>
      public IXThread Start(Action<IXThread> run)
      {
         var x = new XThread();
         var t = new Thread(() => { current = x; run(x); }) { IsBackground = true };
         lock (threads) threads.Add(t);
         t.Start();
         return x;
      }

      /// <summary>Throws in an aborted animation thread.</summary>
      public static void Check()
      {
         if (current != null && current.Aborted) throw new XThreadAbortException();
      }

      /// <summary>Makes a change unless aborted, then redraws.</summary>
      public void Change(Action change)
      {
         lock (this)
         {
            Check();
            change();
            View.BeginInvoke((MethodInvoker)View.Invalidate);
         }
      }

      public static void JoinAnimationThreads()
      {
         Thread[] all;
         lock (threads) all = threads.ToArray();
         foreach (Thread t in all)
            if (t != Thread.CurrentThread) t.Join();
      }
   }

   /// <summary>Draws the space in an oblique view, each object a blank box with its model number.</summary>
   public class XViewportInputPanel : Panel
   {
      internal volatile int keys;
      readonly XSpace space;

      public XViewportInputPanel(XSpace space)
      {
         this.space = space;
         space.View = this;
         DoubleBuffered = true;
      }

      public static Rectangle Cell(int x, int y, int z) => new Rectangle(40 + x * 24 + y * 12, 200 - z * 24 - y * 12, 24, 24);

      protected override void OnPaint(PaintEventArgs e)
      {
         lock (space)
            foreach (XObject o in space.Objects.OrderByDescending(o => o.Y))
            {
               Rectangle r = Cell(o.X, o.Y, o.Z);
               e.Graphics.FillRectangle(Brushes.White, r);
               e.Graphics.DrawRectangle(Pens.Gray, r);
               e.Graphics.DrawString(o.Name.Split('.')[1], Font, Brushes.Black, r.Location);
            }
         base.OnPaint(e);
      }

      /// <summary>Waits for a key pressed after the call.</summary>
      public void WaitForKey()
      {
         for (int k = keys; keys == k; Thread.Sleep(50)) XSpace.Check();
      }
   }

   public class XRtlExceptionDialog
   {
      public void ShowDialog(Exception e) => MessageBox.Show(e.ToString(), "Error");
   }
}

namespace SGP.Baltie
{
   using SGP.XSpace;
   using SGP.XUtility;

   public class BaltieSpace : XSpace
   {
      public readonly List<Baltie> Balties = new List<Baltie>();
   }

   /// <summary>The magician: walks the cells and conjures objects.</summary>
   public class Baltie
   {
      static readonly int[] dx = { 1, 0, -1, 0 }, dy = { 0, 1, 0, -1 };
      readonly BaltieSpace space;

      public Baltie(BaltieSpace space)
      {
         this.space = space;
         space.Balties.Add(this);
      }

      public int X, Y, Z, Direction, Speed = 5;
      public bool Visible;

      public void SetPosition(int x, int y, int z)
      {
         X = x;
         Y = y;
         Z = z;
      }

      /// <summary>Changes the space, then pauses by Speed.</summary>
      void Act(Action change)
      {
         space.Change(change);
         Thread.Sleep((11 - Speed) * 10);
      }

      public void Show() => Act(() => Visible = true);
      public void Go() => Go(1);
      public void GoUp() => Act(() => Z++);
      public void TurnLeft() => Act(() => Direction = (Direction + 3) % 4);
      public void TurnRight() => Act(() => Direction = (Direction + 1) % 4);
      public void Conjure(string name) => Act(() => space.Objects.Add(new XObject { X = X + dx[Direction], Y = Y + dy[Direction], Z = Z, Name = name }));

      public void Go(int n)
      {
         for (int i = 0; i < n; i++) Act(() => { X += dx[Direction]; Y += dy[Direction]; });
      }

      public void GoDown(int n)
      {
         for (int i = 0; i < n; i++) Act(() => Z--);
      }
   }

   /// <summary>A window with the space's panel and one Baltie; Animation runs when shown.</summary>
   public class BaltieForm : Form
   {
      IXThread thread;

      public BaltieForm()
      {
         Panel = new XViewportInputPanel(BaltieSpace) { Dock = DockStyle.Fill };
         Panel.Paint += (s, e) =>
         {
            if (Baltie.Visible) e.Graphics.FillEllipse(Brushes.Red, XViewportInputPanel.Cell(Baltie.X, Baltie.Y, Baltie.Z));
         };
         Controls.Add(Panel);
         ClientSize = new Size(780, 240);
         KeyPreview = true;
         KeyDown += (s, e) => ((XViewportInputPanel)Panel).keys++;
      }

      public readonly Panel Panel;
      public readonly BaltieSpace BaltieSpace = new BaltieSpace();
      public Baltie Baltie;

      protected void PrepareBaltieSprite() => Baltie = new Baltie(BaltieSpace);

      protected virtual void Animation(IXThread thisThread)
      {
      }

      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);
         thread = BaltieSpace.Start(Animation);
      }

      protected override void OnFormClosing(FormClosingEventArgs e)
      {
         lock (BaltieSpace) thread.Abort();
         base.OnFormClosing(e);
      }
   }
}
