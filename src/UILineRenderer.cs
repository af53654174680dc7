/*
 * Turns an NGUI texture widget into a polyline of width lineWidth through points, built as one
 * quad per segment. OnFill moves each segment's far corners to where its side edges meet the next
 * segment's edges, which gives mitred joints. Every quad after the first reuses the previous
 * quad's far corners as its near ones, so segments join without gaps. Texture U is spread evenly
 * by segment index, not by length, and the gradient setters mark the widget for rebuild.
 */
using UnityEngine;


[AddComponentMenu("NGUI/UI/Line Renderer")]
[ExecuteInEditMode]
public class UILineRenderer : UITexture
{
  [SerializeField]
  internal float centerY;
  [SerializeField]
  internal float lineWidth = 10.0f;
  [SerializeField]
  internal Vector3[] points = new Vector3[0];

  public override void MarkAsChanged()
  {
      base.MarkAsChanged();
      // Setting mChanged makes the geometry rebuild on the next fill.
      mChanged = true;      
  }

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
  {
      // Whatever base.OnFill adds stays in the buffers, and the line quads are appended after it.
      base.OnFill(verts, uvs, cols);

      Texture tex = mainTexture;

      if (tex != null)
      {        
        // With fewer than two points there is no segment, so only base output remains.
        if(points.Length<=1)  return;
        // Maps the pixel rect 0,0,100,100 into texture coordinates: a 100x100 texture gives 0..1,
        // a 200x200 texture gives 0..0.5.
        var uvRect = NGUIMath.ConvertToTexCoords(new Rect(0, 0, 100,100), tex.width, tex.height); 

        int p = 0;

        Vector3 verts1_prev = Vector3.zero;
        Vector3 verts2_prev = Vector3.zero;

        // Writes the widget's local z into the points array itself, flattening the line in place.
        points[0].z = this.transform.localPosition.z;

        // Clamped to 1..100 and written back to the field.
        lineWidth = Mathf.Clamp(lineWidth,1,100f);

        for (int i = 1; i < points.Length; i++)
        {
          points[i].z = this.transform.localPosition.z;

          Vector3 prev = points[i - 1];
          Vector3 cur = points[i];
          // The last point uses itself as next, so its direction is zero and the mitre below is
          // skipped.
          Vector3 next = (i < points.Length - 1) ? points[i + 1] : points[i];

          prev.z = cur.z = next.z = this.transform.localPosition.z;

          // Rotating the half-width direction by ±90° gives the side offsets; for a segment along
          // +x with width 10, verts1 is prev+(0,-5) and verts2 is prev+(0,5).
          Vector3 verts1 = prev + RotateVector((cur - prev).normalized * lineWidth * 0.5f, -90f);
          Vector3 verts2 = prev + RotateVector((cur - prev).normalized * lineWidth * 0.5f, 90f);
          Vector3 verts3 = cur + RotateVector((cur - prev).normalized * lineWidth * 0.5f, 90f);
          Vector3 verts4 = cur + RotateVector((cur - prev).normalized * lineWidth * 0.5f, -90f);
          
          Vector3 verts3_1 = cur + RotateVector((next - cur).normalized * lineWidth * 0.5f, -90f);
          Vector3 verts3_2 = cur + RotateVector((next - cur).normalized * lineWidth * 0.5f, 90f);
          Vector3 verts3_3 = next + RotateVector((next - cur).normalized * lineWidth * 0.5f, 90f);
          Vector3 verts3_4 = next + RotateVector((next - cur).normalized * lineWidth * 0.5f, -90f);

          if(next!=cur)
          {
            // Each side edge is intersected with the same side's edge of the next segment.
            verts3 = GetCrossPoint(verts2,verts3,verts3_2,verts3_3);
            verts4 = GetCrossPoint(verts1,verts4,verts3_1,verts3_4);
          }

          if (p == 0)
          {
            verts.Add(verts1);
            verts.Add(verts2);
            verts.Add(verts3);
            verts.Add(verts4);

          }
          else
          {
            // Near corners come from the previous quad's far corners, -90° side to -90° side, so
            // adjacent quads share an edge.
            verts.Add(verts1_prev);
            verts.Add(verts2_prev);
            verts.Add(verts3);
            verts.Add(verts4);
          }

          verts1_prev = verts4;
          verts2_prev = verts3;
          
          cols.Add(color);
          cols.Add(color);
          cols.Add(color);          
          cols.Add(color);


          // p is only compared with zero, to tell the first quad from the rest.
          p += 2;


          // U depends on the index: with 3 points, the first segment takes the first half of
          // uvRect's width and the second segment the other half.
          float uv_x_1 = uvRect.xMin + (i-1)  * uvRect.width / (points.Length-1);
          float uv_x_2 = uvRect.xMin + (i) * uvRect.width / (points.Length-1);
          

          // UVs follow the vertex order verts1, verts2, verts3, verts4, which alternates the yMin
          // and yMax edges.
          uvs.Add(new Vector2(uv_x_1, uvRect.yMin));
          uvs.Add(new Vector2(uv_x_1, uvRect.yMax));

          uvs.Add(new Vector2(uv_x_2, uvRect.yMax));
          uvs.Add(new Vector2(uv_x_2, uvRect.yMin));


        }
      }
  }

  public bool applyGradient
  {
    get
    {
      return mApplyGradient;
    }
    set
    {
      if (mApplyGradient != value)
      {
        mApplyGradient = value;
        MarkAsChanged();
      }
    }
  }

  public Color gradientTop
  {
    get
    {
      return mGradientTop;
    }
    set
    {
      if (mGradientTop != value)
      {
        mGradientTop = value;
        if (mApplyGradient) MarkAsChanged();
      }
    }
  }

  public Color gradientBottom
  {
    get
    {
      return mGradientBottom;
    }
    set
    {
      if (mGradientBottom != value)
      {
        mGradientBottom = value;
        if (mApplyGradient) MarkAsChanged();
      }
    }
  }
  
  
  /// <summary>
  /// Rotates counterclockwise in the xy plane by angle degrees and leaves z unchanged; (5,0) at 90°
  /// becomes (0,5), and at -90° it becomes (0,-5).
  /// </summary>
  public static Vector3 RotateVector(Vector3 v,float angle)
  {
    Vector3 _v = v;
    
    float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
    float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
    
    float x = _v.x;
    float y = _v.y;
    
    _v.x = cos*x-sin*y;
    _v.y = cos*y+sin*x;
    return _v;
  }
  
  private Vector3 GetCrossPoint(Vector3 v1_1 , Vector3 v1_2 ,Vector3 v2_1 , Vector3 v2_2)
  {    
    // Stretches both edges 100 units past each end so that a crossing just beyond a segment's end
    // still counts.
    Vector3 p1_1 = v1_1 + (v1_1-v1_2).normalized*100;
    Vector3 p1_2 = v1_2 + (v1_2-v1_1).normalized*100;    
    Vector3 p2_1 = v2_1 + (v2_1-v2_2).normalized*100;
    Vector3 p2_2 = v2_2 + (v2_2-v2_1).normalized*100;
    
    Vector3 cross = this.getPointOfIntersection(p1_1,p1_2,p2_1,p2_2);
    // No crossing (parallel edges at a straight joint): the edge's own end is the corner.
    return cross == p1_2 ? v1_2 : cross;
    
 
  }
  
  
  /// <summary>
  /// Parametric segment intersection: Ua and Ub give the crossing's position along each segment.
  /// Only a crossing inside both segments is returned, with the widget's z; otherwise the result is
  /// p2.
  /// </summary>
  Vector3 getPointOfIntersection(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
  {
    float Ua,Ub, numerator_a, numerator_b, denominator;
    
    denominator = ((p1.x - p2.x) * (p4.y - p3.y) - (p1.y - p2.y) * (p4.x - p3.x));
    
    numerator_a = (p1.x - p3.x) * (p4.y - p3.y) - (p1.y - p3.y) * (p4.x - p3.x);
    numerator_b = (p1.x - p2.x) * (p1.y - p3.y) - (p1.y - p2.y) * (p1.x - p3.x);
    
    Ua = numerator_a / denominator;
    Ub = numerator_b / denominator;
    
    if(Ua >= 0 && Ua <= 1 && Ub >= 0 && Ub <= 1)
    {
      float x = p1.x + Ua * (p2.x - p1.x);
      float y = p1.y + Ua * (p2.y - p1.y);
      
      return new Vector3(x, y, this.transform.localPosition.z);
    }
    
    return p2;
  }

  
}
