using System;
using SGP;
using SGP.Baltie;
using SGP.XSpace;

namespace BaltieProject
{
   /// <summary>
   /// Program window object. Contains Baltie, animation thread and GUI.
   /// <seealso cref="System.Windows.Forms.Form" />
   /// <seealso cref="SGP.Baltie.BaltieForm" />
   /// </summary>
   public class BaltieProjectForm : BaltieForm
   {
      private Baltie baltie0;

      /// <summary>
      /// Initializes a new <see cref="BaltieProjectForm"/>.
      /// </summary>
      public BaltieProjectForm()
      {
         
         InitializeInstance();
      }

      /// <summary>
      /// Starts the program.
      /// </summary>
      public static void Main()
      {
         System.Windows.Forms.Application.EnableVisualStyles();
         System.Windows.Forms.Application.DoEvents();
         System.Windows.Forms.Application.Run(new BaltieProjectForm());
      }

      /// <summary>
      /// Application entry point, animation thread.
      /// <seealso cref="SGP.Baltie.BaltieForm.Animation"/>
      /// </summary>
      /// <param name="thisThread">The interruptible thread object, for some core space methods.</param>
      protected override void Animation(SGP.XUtility.IXThread thisThread)
      {
         InitializeBalties();

         // Every Baltie starts at the origin facing direction 0, whatever position the space gave
         // it before.
         foreach (Baltie balt in BaltieSpace.Balties)
         {
            balt.SetPosition(0, 0, 0);
            balt.Direction = 0;
         }



         if (!System.Diagnostics.Debugger.IsAttached)
         { // Helps the IDE to stay stable when animation thread is frozen but not aborted
            try
            {
               MainAnimationThread();
            }
            catch (System.Threading.ThreadAbortException)
            { // Exception thrown when the program is about to end
            }
            catch (SGP.XUtility.XThreadAbortException)
            { // Exception thrown when the program is about to end
            }
            catch (Exception e)
            { // When an exception occurs, stop abort and show a dialog
               // After the dialog closes, execution goes on to the join and exit below, so the
               // program still ends.
               new XRtlExceptionDialog().ShowDialog(e);
            }
         }
         else
         { // While the IDE is debugging, exceptions will be thrown normally
            MainAnimationThread();
         }

         // Waits for the animation threads before closing the application.
         XSpace.JoinAnimationThreads();
         System.Windows.Forms.Application.Exit();
      }

      /// <summary>
      /// Initializes the <see cref="BaltieProjectForm" /> object.
      /// </summary>
      private void InitializeInstance()
      {
         PrepareBaltieSprite();
         Text = "3D sídliště - SGP Baltie 4 C#";
      }

      /// <summary>
      /// Initializes the Balties.
      /// </summary>
      private void InitializeBalties()
      {
         baltie0 = Baltie; // save balties as fields for easier access
      }

      /// <summary>
      /// Main animation code.
      /// </summary>
      private void MainAnimationThread()
      {
         baltie0.Speed = 10;
         baltie0.Show();
      

    
          // Each of the seven passes builds one building and ends shifted along the row, so the
          // next one starts beside it.
          for (int i = 0; i < 7; i++){   //predni cast budovy  
           for (int j = 0; j < 4; j++) {
              // Four sides of two panels each, with a right turn at every corner, add up to four
              // right turns, so each floor ends facing the way it started.
              for (int k = 0; k < 4; k++){
                 for (int l = 0; l < 2; l++) {
                    baltie0.Go();
                    baltie0.TurnRight();
                    // Turning right to conjure and then left again keeps the walking direction, so
                    // only Go moves Baltie along the outline.
                    baltie0.Conjure("SGP.48.sgpm");
                    baltie0.TurnLeft();
                 }
                 baltie0.Go();
                 baltie0.TurnRight();
              }
              baltie0.GoUp();
           }
           for (int j = 0; j < 2; j++){
              baltie0.Go();
              baltie0.TurnRight();
              baltie0.Conjure("SGP.45.sgpm");
              baltie0.TurnLeft();
           }
           baltie0.Go();
           baltie0.TurnRight();
                          
           baltie0.Go();
           baltie0.TurnRight();
           baltie0.Conjure("SGP.41.sgpm");
           baltie0.TurnLeft();
           baltie0.Go();
           baltie0.TurnRight();
           baltie0.Conjure("SGP.40.sgpm");
           baltie0.TurnLeft();
                                         
           baltie0.Go();
           baltie0.TurnRight();  
           baltie0.Go();
           baltie0.TurnRight();
           
           for (int j = 0; j < 2; j++){
              baltie0.Conjure("SGP.44.sgpm");
              baltie0.TurnLeft();
              baltie0.Go();
              baltie0.TurnRight();
           }
              
           baltie0.Go();
           baltie0.TurnRight();
           baltie0.Conjure("SGP.41.sgpm");
           baltie0.TurnLeft();
           baltie0.Go();
           baltie0.TurnRight();
           baltie0.Conjure("SGP.40.sgpm");
               
              
           baltie0.Go(4);   //posun v rade o 4 panely
           // Undoes the four GoUp calls of the floor loop, so every building starts again at
           // ground level.
           baltie0.GoDown(4);
           baltie0.TurnLeft();
           baltie0.Go();
           baltie0.TurnRight();
           
        }

        ((XViewportInputPanel)Panel).WaitForKey();
      }
   }
} // end of namespace
