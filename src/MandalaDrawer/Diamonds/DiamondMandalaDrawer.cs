/*
 * Lets the user drag out an ellipse from a touch point and repeats it as rotated copies around the
 * mandala. DrawBegin stores the start point. The first DrawMove or DrawEnd calls DrawStartLine,
 * which finds and rotates the copies and pushes an undo entry. DrawMove reshapes the ellipse on
 * every drag. DrawEnd finishes the line, gives it to MandalaCreator and calls InitObject for the
 * next one.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;


public class DiamondMandalaDrawer : MasterMandalaDrawer, IDrawer
{

    public override void AppStart()
    {
        baseLineName = "DiamondMandalaLine";
        base.AppStart();
    }

    public override void InitObject()
    {
        // The counter and the lists grow together, so lineCounter always indexes the newest slot.
        // Each copy is named baseLineName-lineCounter-index, the name DrawStartLine looks up.
        lineCounter++;
        linePoints.Add(new List<Vector3>(5));
        vectroLines.Add(new List<VectorLine>());
        for (var I = 0; I < numberOfSymmetrySegments; I++)
        {
            vectroLines[lineCounter].Add(new VectorLine(baseLineName + "-" + lineCounter + "-" + I, linePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
        }

        SetPropertiesOffCurrentLine();
    }

    public void DrawBegin(Vector3 touchPosition, int sortingOrder)
    {
        touchPosition -= ZoomContainer.Instance.transform.position;

        pointStartTouch = touchPosition;
        // A start within Screen.height / 25 of the container position (integer division, e.g. 43
        // on a 1080-pixel screen) snaps to the centre.
        if (pointStartTouch.magnitude < Screen.height / 25)
        {
            Debug.Log("Unitytest: snap to centre");
            pointStartTouch = new Vector3(0, 0, 0);
        }
    }

    public void DrawMove(Vector3 touchPosition)
    {
        touchPosition -= ZoomContainer.Instance.transform.position;

        if (!startLineDrawn)
        {
            DrawStartLine();
        }

        pointCounter++;

        // Only copy 0 is reshaped, because all copies were built on the same point list. For
        // example, start (10,0) and touch (40,20) give radii 30 and 20.
        vectroLines[lineCounter][0].MakeEllipse(pointStartTouch, (touchPosition.x - pointStartTouch.x), (touchPosition.y - pointStartTouch.y));

        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            vectroLines[lineCounter][j].Draw3D();
        }

        setLinesToCorrectPosition();

        foreach (var currentLineGameObject in currentLineGameObjects)
        {
            currentLineGameObject.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
            currentLineGameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
        }
    }

    public void DrawEnd()
    {

        if (!startLineDrawn)
        {
            DrawStartLine();
        }

        // DrawStartLine alone leaves pointCounter at 1, so a release without any move lands here
        // and draws a one-unit segment instead of an ellipse.
        if (pointCounter <= 1)
        {
            linePoints[lineCounter][0] = pointStartTouch + new Vector3(0f, 0f, 0f);
            linePoints[lineCounter][1] = pointStartTouch + new Vector3(1f, 0f, 0f);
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

            // Only a dragged ellipse hands its points to MandalaCreator.
            MandalaCreator.Instance.adLinePoints(linePoints[lineCounter]);
        }

        setLinesToCorrectPosition();

        pointCounter = 0;
        startLineDrawn = false;
        MandalaCreator.Instance.registerNewMandalaLines(vectroLines[lineCounter]);
        InitObject();
        MandalaCreator.Instance.SetOkButtonStatus(true);
    }

    private void DrawStartLine()
    {

        // This must run after InitObject for the same lineCounter, since copies are found by name.
        // Copy j turns by j * 360 / numberOfSymmetrySegments degrees, e.g. 0, 60, ..., 300 for
        // six.
        currentLineGameObjects = new GameObject[numberOfSymmetrySegments];
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            currentLineGameObjects[j] = GameObject.Find(baseLineName + "-" + (lineCounter) + "-" + j);
            currentLineGameObjects[j].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            currentLineGameObjects[j].GetComponent<RectTransform>().Rotate(new Vector3(0, 0, j * 360f / numberOfSymmetrySegments));
        }
        setLinesToCorrectPosition();
        pointCounter++;
        MandalaCreator.Instance.addLineToUndoStackBeforeAddingPoints(baseLineName + "-" + (lineCounter) + "-", numberOfSymmetrySegments);
        startLineDrawn = true;
    }

    public void CancelCurrentDrawingAction()
    {

        // Rebuilds an empty line in the same slot under the same names without changing
        // lineCounter, so the next touch starts over and DrawStartLine rotates the new copies
        // again.
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            var line = vectroLines[lineCounter][j];
            VectorLine.Destroy(ref line);
        }
        linePoints[lineCounter] = new List<Vector3>(5);
        startLineDrawn = false;
        pointCounter = 0;
        vectroLines[lineCounter].Clear();
        for (var j = 0; j < numberOfSymmetrySegments; j++)
        {
            vectroLines[lineCounter].Add(new VectorLine(baseLineName + "-" + (lineCounter) + "-" + j, linePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
        }
        SetPropertiesOffCurrentLine();
    }

}
