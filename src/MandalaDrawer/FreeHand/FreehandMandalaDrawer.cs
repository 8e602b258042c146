/*
 * Turns a freehand stroke into a smoothed spline and repeats it as rotated copies around the
 * mandala. Raw touch points go into linePoints, and the smoothed points go into splinePoints, the
 * list every copy is drawn from. DrawMove keeps a point only when it has moved at least one line
 * thickness. It copies the first few points straight into the spline, then refits a spline over
 * the last four raw points each time a point is added. DrawEnd snaps the end of the stroke onto
 * existing lines, hands the points to MandalaCreator and opens the next line. Very long strokes
 * are split into several lines on the fly.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class FreehandMandalaDrawer : MasterMandalaDrawer, IDrawer
{

    /// <summary>
    /// The last accepted raw point. DrawMove measures the minimum step from it and restarts a split
    /// stroke there.
    /// </summary>
    private Vector3 prevPoint;
    /// <summary>
    /// Index in splinePoints where the next spline fit starts writing. It moves forward by
    /// numberOfSegmentsBetweenPoints for each fit.
    /// </summary>
    private int splineStartIndex = 1;
    private int numberOfSegmentsBetweenPoints = 4;
    private int noOfPointsForSplineCalculation = 4;
    /// <summary>
    /// Index of the last spline point drawn so far. DrawEnd snaps and registers up to this index.
    /// </summary>
    private int endIndex = 0;
    private float minLineSegmentLengthAsFactorOfThickness = 1f;

    /// <summary>
    /// Holds spline points from the previous fit while MakeSpline overwrites them. InitDrawer sizes
    /// it to numberOfSegmentsBetweenPoints.
    /// </summary>
    private Vector3[] tempFirstSegmentPoints;

    public override void AppStart()
    {
        baseLineName = "FreeHandMandalaLine";
        base.AppStart();
    }

    public void AppStart(string baseName)
    {
        baseLineName = baseName;
        base.AppStart();
    }

    public override void ChangeNumberOfSegments(int number)
    {
        // The check compares against MandalaCreator's count, not the argument. The copies are
        // rebuilt only when these two counts differ.
        if (numberOfSymmetrySegments == MandalaCreator.Instance.NumberOfSegments)
        {
            return;
        }

        for (var I = 0; I < numberOfSymmetrySegments; I++)
        {
            var line = vectroLines[lineCounter][I];
            VectorLine.Destroy(ref line);
        }
        numberOfSymmetrySegments = number;
        vectroLines[lineCounter].Clear();
        for (var I = 0; I < numberOfSymmetrySegments; I++)
        {
            // Rebuilt copies draw from the spline list, not from the raw points.
            vectroLines[lineCounter].Add(new VectorLine(baseLineName + "-" + lineCounter + "-" + I, splinePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
        }
        SetPropertiesOffCurrentLine();
    }

    public override void InitDrawer()
    {
        // splinePoints is emptied before the base reset, so its entries stay aligned with the
        // other per-line lists.
        splinePoints.Clear();
        base.InitDrawer();

        tempFirstSegmentPoints = new Vector3[numberOfSegmentsBetweenPoints];
    }

    public override void ClearObjects()
    {
        base.ClearObjects();
    }

    override public void InitObject()
    {
        lineCounter++;
        linePoints.Add(new List<Vector3>());
        // Room for 600 smoothed points. The copies below are built on this list, not on the raw
        // one.
        splinePoints.Add(new List<Vector3>(600));
        vectroLines.Add(new List<VectorLine>());

        for (var I = 0; I < numberOfSymmetrySegments; I++)
        {
            vectroLines[lineCounter].Add(new VectorLine(baseLineName + "-" + lineCounter + "-" + I, splinePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
        }

        SetPropertiesOffCurrentLine();
    }

    public void DrawBegin(Vector3 touchPosition, int sortingOrder)
    {
        pointStartTouch = touchPosition - ZoomContainer.Instance.transform.position;
    }

    public void DrawMove(Vector3 touchPosition)
    {
        touchPosition -= ZoomContainer.Instance.transform.position;

        // When the spline list nears its end, the stroke is finished and a new one begins at
        // prevPoint. With 600 points, this happens once pointCounter reaches 149, because 596 >
        // 592. The zoom position is added back because DrawBegin subtracts it.
        if (pointCounter * numberOfSegmentsBetweenPoints > splinePoints[lineCounter].Count - 2 * numberOfSegmentsBetweenPoints)
        {
            DrawEnd();
            DrawBegin(prevPoint + ZoomContainer.Instance.transform.position, 1);
        }
        int currentLength = 0;
        if (!startLineDrawn)
        {
            DrawStartLine();
        }

        // The cast to Vector2 ignores depth. Moves no longer than LineThickness times the factor
        // add nothing.
        Vector2 diff = prevPoint - touchPosition;
        if (diff.magnitude > LineThickness * minLineSegmentLengthAsFactorOfThickness)
        {
            linePoints[lineCounter].Add(touchPosition);
            prevPoint = touchPosition;
            pointCounter++;

            // While there are at most four points, the raw points are copied into the spline
            // unchanged. pointCounter already counts the start point.
            if (pointCounter < noOfPointsForSplineCalculation + 1)
            {
                for (var j = 0; j < pointCounter; j++)
                {
                    splinePoints[lineCounter][j] = linePoints[lineCounter][j];
                }
                for (var j = 0; j < numberOfSymmetrySegments; j++)
                {
                    vectroLines[lineCounter][j].drawEnd = pointCounter - 1;
                    vectroLines[lineCounter][j].Draw3D();

                    setLinesToCorrectPosition();
                }
                endIndex = pointCounter - 1;
            }
            else if (pointCounter >= noOfPointsForSplineCalculation + 1)
            {

                Vector3[] pointsForSplineCalculation = getPointsForSplineCalculation(lineCounter);

                // A window of four points gives (4 - 1) * 4 = 12 spline segments.
                currentLength = (pointsForSplineCalculation.Length - 1) * numberOfSegmentsBetweenPoints;
                // From the sixth point on, the three inner points of the first segment are saved
                // before the refit and restored after it. This keeps the part already drawn from
                // shifting.
                if (pointCounter >= noOfPointsForSplineCalculation + 2)
                {
                    for (int i = 1; i < numberOfSegmentsBetweenPoints; i++)
                    {
                        tempFirstSegmentPoints[i] = splinePoints[lineCounter][splineStartIndex + i];
                    }
                }
                vectroLines[lineCounter][0].MakeSpline(pointsForSplineCalculation, currentLength, splineStartIndex, false);
                if (pointCounter >= noOfPointsForSplineCalculation + 2)
                {
                    for (int i = 1; i < numberOfSegmentsBetweenPoints; i++)
                    {
                        splinePoints[lineCounter][splineStartIndex + i] = tempFirstSegmentPoints[i];
                    }
                }

                endIndex = splineStartIndex + currentLength;

                for (var j = 0; j < numberOfSymmetrySegments; j++)
                {
                    vectroLines[lineCounter][j].drawEnd = splineStartIndex + currentLength;
                    vectroLines[lineCounter][j].Draw3D();

                }
                setLinesToCorrectPosition();
                // Trace: at the fifth point, the fit starts at index 1 and the line is drawn to
                // 13. At the sixth point, it starts at 5 and is drawn to 17.
                splineStartIndex += numberOfSegmentsBetweenPoints;
            }

            foreach (var currentLineGameObject in currentLineGameObjects)
            {
                currentLineGameObject.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
                currentLineGameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
            }

            if (pointCounter == 2)
            {
                // With the first stored segment, the stroke start is moved onto the nearest
                // existing line point in its direction. currentLength is 0 here, so the redraw
                // still ends at index 1.
                Vector3 nearestPointBefore = MandalaCreator.Instance.NearestLinePointInDirection(splinePoints[lineCounter][0], splinePoints[lineCounter][1] - splinePoints[lineCounter][0]);
                if (nearestPointBefore != splinePoints[lineCounter][0])
                {
                    Debug.Log("Snapline");
                    splinePoints[lineCounter][0] = nearestPointBefore;
                    linePoints[lineCounter][0] = nearestPointBefore;

                    for (var j = 0; j < numberOfSymmetrySegments; j++)
                    {
                        vectroLines[lineCounter][j].drawEnd = splineStartIndex + currentLength;
                        vectroLines[lineCounter][j].Draw3D();
                    }
                    setLinesToCorrectPosition();
                }
            }
        }
    }

    public void DrawEnd()
    {
        if (!startLineDrawn)
        {
            DrawStartLine();
        }
        //minimum point test:
        if (pointCounter <= 1)
        {

            // For a tap, two points one unit apart are drawn instead of a spline.
            splinePoints[lineCounter][0] = pointStartTouch + new Vector3(1, 0, 0);
            splinePoints[lineCounter][1] = pointStartTouch;

            for (var j = 0; j < numberOfSymmetrySegments; j++)
            {
                vectroLines[lineCounter][j].drawEnd = 1;

                vectroLines[lineCounter][j].SetColor(Color.black);
                vectroLines[lineCounter][j].Draw3D();
            }


            foreach (var currentLineGameObject in currentLineGameObjects)
            {
                currentLineGameObject.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
                currentLineGameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
                currentLineGameObject.layer = LayerMask.NameToLayer("CreatedColoringPage");

            }
        }
        else
        {


            Vector3 lastPoint = splinePoints[lineCounter][endIndex];
            int i;
            // Walk back from the end until a point lies more than twice DistanceForLineSnap away,
            // measured in unzoomed units by dividing by the container's x scale.
            for (i = endIndex - 1; i >= 0; i--)
            {
                if ((lastPoint - splinePoints[lineCounter][i]).magnitude / ZoomContainer.Instance.transform.localScale.x > MandalaCreator.Instance.DistanceForLineSnap * 2)
                {
                    break;
                }
            }    
            if (i > 0)
            {
                // The stretch up to i is registered before the end snap, and the full range up to
                // endIndex after it. The tail close to the end is therefore not among the
                // registered points while the snap runs.
                MandalaCreator.Instance.adLinePoints(splinePoints[lineCounter], 0, i);
            }
            
            // The end point is moved to the nearest line point in the direction of the last
            // segment.
            splinePoints[lineCounter][endIndex] = MandalaCreator.Instance.NearestLinePointInDirection(splinePoints[lineCounter][endIndex], splinePoints[lineCounter][endIndex] - splinePoints[lineCounter][endIndex - 1]);            
            MandalaCreator.Instance.adLinePoints(splinePoints[lineCounter],0, endIndex);

            for (var j = 0; j < numberOfSymmetrySegments; j++)
            {
                vectroLines[lineCounter][j].SetColor(Color.black);
                vectroLines[lineCounter][j].Draw3D();
            }

            foreach (var currentLineGameObject in currentLineGameObjects)
            {
                currentLineGameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
                currentLineGameObject.layer = LayerMask.NameToLayer("CreatedColoringPage");
            }
        }

        setLinesToCorrectPosition();

        pointCounter = 0;
        // The spline indices are reset with the counter so that the next stroke fits from index 1
        // again.
        splineStartIndex = 1;
        endIndex = 0;
        MandalaCreator.Instance.registerNewMandalaLines(vectroLines[lineCounter]);
        InitObject();
        startLineDrawn = false;
        MandalaCreator.Instance.SetOkButtonStatus(true);
    }

    public void setSplinePointsDirectAndDrawOnLastLine(List<Vector3> newSplinePoints)
    {
        // This targets lineCounter - 1 because DrawEnd has already opened a new empty slot. Every
        // copy of the finished line is pointed at the new list and redrawn.
        splinePoints[lineCounter - 1] = newSplinePoints;
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            vectroLines[lineCounter - 1][j].points3 = splinePoints[lineCounter - 1];
            vectroLines[lineCounter - 1][j].Draw3D();
        }
    }

    public List<Vector3> getSplinePointsOfLastLine()
    {
        // Returns the spline list of the last finished line, not the one in progress.
        return splinePoints[lineCounter - 1];
    }

    private Vector3[] getPointsForSplineCalculation(int lineCounter)
    {

        // Takes the most recent raw points in order, at most four. With seven raw points, this
        // uses indices 3 to 6.
        int noOfPointsUsed = Mathf.Min(noOfPointsForSplineCalculation, linePoints[lineCounter].Count);

        Vector3[] pointsForSplineCalculation = new Vector3[(noOfPointsUsed)];

        for (var j = 0; j < noOfPointsUsed; j++)
        {
            pointsForSplineCalculation[j] = linePoints[lineCounter][linePoints[lineCounter].Count - noOfPointsUsed + j];
        }

        return pointsForSplineCalculation;

    }

    public void CancelCurrentDrawingAction()
    {
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            var line = vectroLines[lineCounter][j];
            VectorLine.Destroy(ref line);
        }
        vectroLines[lineCounter].Clear();
        // The fresh list is appended at the end. It lands at index lineCounter when the current
        // line is the last slot added.
        splinePoints.RemoveAt(lineCounter);
        splinePoints.Add(new List<Vector3>(600));
        linePoints[lineCounter].Clear();
        startLineDrawn = false;
        pointCounter = 0;
        splineStartIndex = 1;
        endIndex = 0;
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            vectroLines[lineCounter].Add(new VectorLine(baseLineName + "-" + lineCounter + "-" + j, splinePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
        }
        SetPropertiesOffCurrentLine();
    }

    private void DrawStartLine()
    {

        currentLineGameObjects = new GameObject[numberOfSymmetrySegments];
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            currentLineGameObjects[j] = GameObject.Find(baseLineName + "-" + (lineCounter) + "-" + j);
            currentLineGameObjects[j].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            currentLineGameObjects[j].GetComponent<RectTransform>().Rotate(new Vector3(0, 0, j * 360f / numberOfSymmetrySegments));
        }
        setLinesToCorrectPosition();
        // The start touch becomes the first raw point and the reference for the minimum step,
        // which is why pointCounter starts at 1.
        linePoints[lineCounter].Add(pointStartTouch);
        pointCounter++;
        prevPoint = pointStartTouch;
        // Unlike the ellipse drawers, this passes itself along with the undo entry.
        MandalaCreator.Instance.addLineToUndoStackBeforeAddingPoints(baseLineName + "-" + (lineCounter) + "-", numberOfSymmetrySegments, this);
        startLineDrawn = true;
    }
}
