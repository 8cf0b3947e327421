using GallaRen.Controls;
using System.Collections.Generic;
using System.Drawing;
using static System.Math;
using System.Windows.Forms;

namespace GallaRen.Layout
{
    /// <summary>
    /// Dieser Control-Mover bewegt ungebundene Controls in einem übergebenen Bereich.
    /// </summary>
    public class CsControlMover
    {
        /// <summary>
        /// Definiert den Delegate "SnappedToPointDelegate" für Punkte an denen ein Control festklebt.
        /// </summary>
        /// <param name="point">Snap-Punkt / Position des Controls.</param>
        /// <param name="control">das Control, das eingerastet ist.</param>
        public delegate void SnappedToPointDelegate(Point point, Control control);

        /// <summary>
        /// Definiert den Delegate "MovedDelegate".
        /// </summary>
        /// <param name="control">der Control der verschoben wurde.</param>
        /// <param name="snapped">gibt true wenn control eingerastet ist.</param>
        /// <param name="snapPoint">die Position des Punktes an dem gesnapt wird.</param>
        public delegate void MovedDelegate(Control control, bool snapped, Point snapPoint);

        /// <summary>
        /// definiert den Delegate "StartMovingDelegate"(Anfang der Bewegung eines Controls).
        /// </summary>
        /// <param name="control">der Control der bewegt wird</param>
        public delegate void StartMovingDelegate(Control control);

        /// <summary>
        /// löst das Event "Moved" aus.
        /// </summary>
        /// <param name="control">der Control der verschoben wurde.</param>
        /// <param name="snapped">gibt true wenn control eingerastet ist.</param>
        /// <param name="snapPoint">die Position des Punktes an dem gesnapt wird.</param>
        public void OnMoved(Control control, bool snapped, Point snapPoint)
        {
            if (Moved != null)
            {
                Moved(control, snapped, snapPoint);
            }
        }

        /// <summary>
        /// löst das Event "StartMoving" aus.
        /// </summary>
        /// <param name="control">der Control der bewegt wird</param>
        public void OnStartMoving(Control control)
        {
            if (StartMoving != null)
            {
                StartMoving(control);
            }
        }

        /// <summary>
        /// löst das Event "SnappedToPoint" aus.
        /// </summary>
        /// <param name="point">Snap-Punkt / Position des Controls.</param>
        /// <param name="control">das Control, das eingerastet ist.</param>
        public void OnSnappedToPoint(Point point, Control control)
        {
            if (SnappedToPoint != null)
            {
                SnappedToPoint(point, control);
            }
        }

        /// <summary>
        /// Liest/setzt, ob das Bewegen von Controls möglich ist.
        /// </summary>
        /// <value>
        /// The enabled.
        /// </value>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Liest/setzt die Einstellung wie weit die Einrasterung wirken soll.
        /// </summary>
        /// <value>
        /// The length of the snap.
        /// </value>
        public int SnapDistance
        {
            get
            {
                return snapDistance;
            }
            set
            {
                snapDistance = value;
            }
        }

        /// <summary>
        /// Liest/setzt die Einstellung ob das Control zurückgesetzt wird wenn kein Snap-Punkt erreicht wurde.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reset if not snapped]; otherwise, <c>false</c>.
        /// </value>
        public bool ResetIfNotSnapped
        {
            get
            {
                if (snapPoints == null || snapPoints.Count == 0)
                {
                    return false;
                }

                return resetIfNotSnapped;
            }
            set
            {
                resetIfNotSnapped = value;
            }
        }

        /// <summary>
        /// Liest/setzt den Moveable-Bereich des Panels, falls man es einschränken will.
        /// </summary>
        /// <value>
        /// The moveable area.
        /// </value>
        public Rectangle MoveableArea
        {
            get
            {
                return restrictMoveableArea ? moveableArea : Rectangle.Empty;
            }
            set
            {
                moveableArea = value;
            }
        }

        /// <summary>
        /// true wenn der Bereich in welchem das Panel bewegt wird, eingeschränkt ist.
        /// </summary>
        public bool RestrictMoveableArea
        {
            get
            {
                return restrictMoveableArea;
            }
            set
            {
                restrictMoveableArea = value;
            }
        }

        /// <summary>
        /// Liste der Snap-Punkte, an denen ein Control einrasten kann.
        /// </summary>
        private List<Point> snapPoints = new List<Point>();

        //Mausposition beim Start des Ziehens
        private Point dragStartPoint = Point.Empty;

        //Position des Controls beim Start des Ziehens
        private Point controlStartPoint = Point.Empty;

        private Point lastCtrlLocation;

        private Point snapPoint = Point.Empty;

        private bool dragging;

        private int maxMoveableX;

        private int maxMoveableY;

        private int minMoveableX;

        private int minMoveableY;

        private bool snapped;

        private bool restrictMoveableArea;

        private bool enabled = true;

        private int snapDistance = 30;

        private bool resetIfNotSnapped = true;

        private Rectangle moveableArea = Rectangle.Empty;

        /// <summary>
        /// wird ausgelöst, wenn ein Control an einem Snap-Punkt einrastet.
        /// </summary>
        public event SnappedToPointDelegate SnappedToPoint;

        /// <summary>
        /// wird ausgelöst, wenn das Verschieben eines Controls beendet wurde.
        /// </summary>
        public event MovedDelegate Moved;

        /// <summary>
        /// wird ausgelöst, wenn das Verschieben eines Controls beginnt.
        /// </summary>
        public event StartMovingDelegate StartMoving;

        /// <summary>
        /// Eventhandler auf die Maustaste, ziehen mit der Maus, loslassen der Maustaste.
        /// Das angeklickte Control wird auch verschoben.
        /// </summary>
        /// <param name="control">das Control, auf das die Eventhandler wirken</param>
        public void AttachEventhandler(Control control)
        {
            AttachEventhandler(control, control);
        }

        /// <summary>
        /// Eventhandler auf die Maustaste, ziehen mit der Maus, loslassen der Maustaste.
        /// </summary>
        /// <param name="clickedControl">das angeklickte Control</param>
        /// <param name="movedControl">das verschobene Control</param>
        public void AttachEventhandler(Control clickedControl, Control movedControl)
        {
            //Maustaste wird auf dem Control gedrückt
            clickedControl.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                if (!enabled)
                {
                    return;//Bewegen ist deaktiviert
                }

                if (e.Clicks != 1)
                {
                    return;//nur bei einfachem Mausklick
                }

                dragging = true;    //dragging = ziehen
                snapped = true;     //einrasten=in etwas einrasten
                dragStartPoint = new Point(e.X, e.Y);   //Startpunkt der Maus
                controlStartPoint = movedControl.Location;  //Startposition des Controls
                lastCtrlLocation = movedControl.Location;   //letzter Control-Location
                clickedControl.Capture = true;   //Maus wird gefangen
                movedControl.BringToFront();     //Control wird in den Vordergrund gelegt

                Rectangle area = MoveableArea;  //eingeschränkter Bewegungsbereich, falls gesetzt

                if (area == Rectangle.Empty)
                {
                    area = movedControl.Parent.ClientRectangle;   //sonst der Client-Bereich des Parents
                }

                if (RestrictMoveableArea)
                {   //einschränken der beweglichkeit, also Bewegungsfreiheit
                    maxMoveableX = area.X + area.Width - movedControl.Width;
                    maxMoveableY = area.Y + area.Height - movedControl.Height;
                    minMoveableX = area.X;
                    minMoveableY = area.Y;
                }
                else
                {
                    maxMoveableX = (area.X + area.Width) - 7;
                    maxMoveableY = (area.Y + area.Height) - 7;
                    minMoveableX = 7 - clickedControl.Width;
                    minMoveableY = 7 - clickedControl.Height;
                }
                OnStartMoving(movedControl);  //Event auslösen
            }
            );

            //wird ausgeführt wenn die Maustaste losgelassen wird 
            clickedControl.MouseUp += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                if (dragging)
                {
                    if (!snapped && ResetIfNotSnapped)
                    {
                        movedControl.Left = controlStartPoint.X;   //Setzt die linke Startposition zurück
                        movedControl.Top = controlStartPoint.Y;    //Setzt die obere Startposition zurück
                    }
                    OnMoved(movedControl, snapped, snapPoint);   //Event auslösen
                }
                clickedControl.Capture = false;  //Maus wird freigegeben
                dragging = false;
            }
            );

            clickedControl.MouseMove += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                if (dragging)
                {
                    MouseMoveEventhandler(movedControl, e);
                }
            }
            );
        }

        /// <summary>
        /// fügt den Snap-Punkt hinzu an den sich das Control festkleben soll.
        /// </summary>
        /// <param name="moveAreaControl"> bewegender Bereich des Controls.</param>
        /// <param name="pointControl">Control, in dessen Koordinaten der Punkt liegt.</param>
        public void AddSnapPoint(Control moveAreaControl, Control pointControl)
        {
            AddSnapPoint(moveAreaControl, pointControl, Point.Empty);
        }

        /// <summary>
        /// fügt den Snap-Punkt hinzu an den sich das Control festkleben soll.
        /// </summary>
        /// <param name="moveAreaControl"> bewegender Bereich des Controls.</param>
        /// <param name="pointControl">Control, in dessen Koordinaten der Punkt liegt.</param>
        /// <param name="point">Snap-Punkt.</param>
        public void AddSnapPoint(Control moveAreaControl, Control pointControl, Point point)
        {
            snapPoints.Add(CsPointTransformation.TransformPointBetweenControls(point, pointControl, moveAreaControl));//Punkt in Koordinaten des Bewegungsbereichs umrechnen und hinzufügen
        }

        /// <summary>
        /// fügt Snap-Punkte zu einer Snap-Punkte-Liste hinzu.
        ///  </summary>
        /// <param name="moveAreaControl">bewegender Bereich</param>
        /// <param name="pointControl">gebundenes Control</param>
        /// <param name="pointList">Snap-Punkte-Liste</param>
        public void AddSnapPoints(Control moveAreaControl, Control pointControl, List<Point> pointList)
        {
            foreach (Point p in pointList)
            {
                AddSnapPoint(moveAreaControl, pointControl, p);
            }
        }

        /// <summary>
        /// feste Snap-Punkte, fiktive Punkte an die sich das Control festkleben soll.
        /// </summary>
        /// <param name="p">Snap-Punkte.</param>
        public void AddSnapPoint(Point p)
        {
            snapPoints.Add(p);//speichert den Snap-Punkt in die Liste ein
        }

        /// <summary>
        /// löscht alle Snap-Punkte.
        /// </summary>
        public void ClearSnapPoints()
        {
            snapPoints.Clear();
        }

        /// <summary>
        /// übergibt den Eventhandler der Maus.
        /// </summary>
        /// <param name="movedControl">das Control der verschoben werden soll.</param>
        /// <param name="e">die Maus-Event-Argumente.</param>
        private void MouseMoveEventhandler(Control movedControl, MouseEventArgs e)
        {
            //neue Position aus der Mausbewegung berechnen
            Point p = new Point(
                movedControl.Left + e.X - dragStartPoint.X,
                movedControl.Top + e.Y - dragStartPoint.Y
            );

            //rastet die Position ggf. an einem Snap-Punkt ein
            p = FmPointSnapper.SnapToPoints(p, snapPoints, snapDistance, out snapped);
            movedControl.Left = Min(Max(minMoveableX, p.X), maxMoveableX);   //linke Position innerhalb der bewegbaren Fläche
            movedControl.Top = Min(Max(minMoveableY, p.Y), maxMoveableY);   //obere Position innerhalb der bewegbaren Fläche

            //setzt snappoint wenn etwas verschoben wird und es nicht die selbe position bereits hat
            if (snapped && movedControl.Location != lastCtrlLocation)
            {
                snapPoint = p;
                OnSnappedToPoint(p, movedControl);
            }
            else if (!snapped)
            {
                snapPoint = Point.Empty;
            }

            lastCtrlLocation = movedControl.Location;
        }
    }
}
