/*
 * Draws a straight segment as a WinForms control whose window region is a polygon around that
 * segment. Setting Edges stores both endpoints, derives length and angle, then calls redraw.
 * Redraw offsets each endpoint by half the width at right angles to the segment, fits the control
 * bounds to those corners and clips the control to that shape. Setting Width triggers the same
 * redraw. RoundAngle is read only inside redraw, so changing it alone shows nothing until Edges or
 * Width is set again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Common.Shapes
{
  public class Line : UserControl
  {
    private float angle_ = 0;
    private float length_ = 100f;
    private float width_ = 1f;
    private PointF edge1_ = new PointF(0, 0.5f);
    private PointF edge2_ = new PointF(100f, 0f);
    public float RoundAngle = 0;

    private IContainer components = null;

    public Line(float x1, float y1, float x2, float y2) : this(new PointF(x1, y1), new PointF(x2, y2))
    {
    }

    public Line() : this(new PointF(0, 0.5f), new PointF(100, 0.5f))
    {
    }

    public Line(PointF p1, PointF p2)
    {
      // Runs before Edges is set, so the fixed Size applied there is replaced by the bounds redraw
      // computes.
      InitializeComponent();

      Edges = new PointF[] { p1, p2 };
    }

    public void Move(PointF p1, PointF p2)
    {
      Edges = new PointF[] { p1, p2 };
    }

    public void Move(float x1, float y1, float x2, float y2)
    {
      Move(new PointF(x1, y1), new PointF(x2, y2));
    }

    public PointF[] Edges
    {
      // Returns a fresh array, so changing its elements does not move the line; assign Edges or
      // call Move instead.
      get { return new PointF[] { edge1_, edge2_ }; }
      set
      {
        // Only the first two elements are used, so the array must hold at least two.
        edge1_ = value[0];
        edge2_ = value[1];

        // Euclidean distance between the endpoints, e.g. (0,0) and (3,4) give 5.
        length_ = (float)Math.Sqrt((edge1_.X - edge2_.X) * (edge1_.X - edge2_.X) + (edge1_.Y - edge2_.Y) * (edge1_.Y - edge2_.Y));
                
        float catOp = edge2_.Y - edge1_.Y;
        float catAd = edge2_.X - edge1_.X;

        // A vertical segment would divide by zero, so it is given a right angle directly.
        if (catAd == 0)
        {
          angle_ = (float)Math.PI / 2;
        }
        else
        {
          // Atan returns values between -π/2 and π/2, so opposite directions share an angle:
          // (0,0)→(1,1) and (0,0)→(-1,-1) both give π/4.
          angle_ = (float)Math.Atan(catOp / catAd);
        }

        redraw();
      }
    }

    public PointF Center
    {
      get
      {
        return new PointF((edge1_.X + edge2_.X) / 2,
                          (edge1_.Y + edge2_.Y) / 2);
      }
    }

    public float Angle
    {
      get
      {
        return angle_;
      }
    }

    public float Length
    {
      get
      {
        return length_;
      }
    }

    public float Width
    {
      get { return width_; }
      set
      {
        width_ = value;

        redraw();
      }
    }

    private void redraw()
    {
      // Corners sit half the width to either side of each endpoint. With width 2, angle 0 and
      // RoundAngle 0, the first two corners are edge1 + (0,1) and edge1 + (0,-1). The last two
      // follow at edge2 in reverse order, so the four points run around the outline.
      float x1 = (float)(edge1_.X + (width_ / 2) * Math.Cos((Math.PI / 2) + angle_ - RoundAngle));
      float y1 = (float)(edge1_.Y + (width_ / 2) * Math.Sin((Math.PI / 2) + angle_ - RoundAngle));
      float x2 = (float)(edge1_.X + (width_ / 2) * Math.Cos((-Math.PI / 2) + angle_ + RoundAngle));
      float y2 = (float)(edge1_.Y + (width_ / 2) * Math.Sin((-Math.PI / 2) + angle_ + RoundAngle));
      float x3 = (float)(edge2_.X + (width_ / 2) * Math.Cos((-Math.PI / 2) + angle_ - RoundAngle));
      float y3 = (float)(edge2_.Y + (width_ / 2) * Math.Sin((-Math.PI / 2) + angle_ - RoundAngle));
      float x4 = (float)(edge2_.X + (width_ / 2) * Math.Cos((Math.PI / 2) + angle_ + RoundAngle));
      float y4 = (float)(edge2_.Y + (width_ / 2) * Math.Sin((Math.PI / 2) + angle_ + RoundAngle));

      List<PointF> points = new List<PointF>(new PointF[] { new PointF(x1, y1),
                                                            new PointF(x2, y2),
                                                            new PointF(x3, y3),
                                                            new PointF(x4, y4) });
      if (RoundAngle != 0)
      {
        // With a nonzero RoundAngle the corners tilt inward, so each endpoint is placed between
        // its pair of corners to close the ends into points. The second insert lands between the
        // third and fourth corners.
        points.Insert(1, edge1_);
        points.Insert(points.Count-1, edge2_);
      }

      // The bounds start at edge1 and grow to cover every outline point.
      float left = edge1_.X, right = edge1_.X, top = edge1_.Y, bottom = edge1_.Y;

      foreach (PointF p in points)
      {
        left = Math.Min(p.X, left);
        right = Math.Max(p.X, right);

        top = Math.Min(p.Y, top);
        bottom = Math.Max(p.Y, bottom);
      }

      // base.Width is needed because the float Width property here hides the control's own Width;
      // the cast truncates fractions.
      base.Width = (int)(right - left);
      Height = (int)(bottom - top);

      Left = (int)left;
      Top = (int)top;

      GraphicsPath path = new GraphicsPath(FillMode.Winding);
      var polygon = points.ToArray();
      for (int i = 0; i < polygon.Length; i++)
      {
        // Shifts the outline into control-local coordinates, because the Region is measured from
        // the control's top-left corner.
        polygon[i].X -= left;
        polygon[i].Y -= top;
      }

      path.AddPolygon(polygon);

      // The region limits both painting and mouse hits to the polygon, so only the BackColor
      // inside the outline is visible.
      Region = new Region(path);
      path.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = SystemColors.MenuHighlight;
      this.Name = "Line";
      this.Size = new Size(603, 161);
      this.ResumeLayout(false);
    }

  }
}
