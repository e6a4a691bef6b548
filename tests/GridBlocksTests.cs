/*
 * Builds a Level 5 scene by hand around a grid blocks puzzle. There are ten cells in two columns
 * of five rows, with the fifth row marked out of grid and each cell linked to its west and south
 * neighbours. Five shapes stand in a row to the east, and a camera is tagged MainCamera. The
 * constructor walks the player into the Ward plan table, interacts, and dismisses the puzzle
 * intro, so the puzzle camera is on when a test starts. Tests drag shapes with pointer events,
 * then read the cells' material names and the shapes' positions to see fits, placements and
 * completion.
 */
using System.Collections.Generic;
using EbpGame.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The grid blocks puzzle: shapes dragged over the cells, placed or sent back, the full grid completes.</summary>
    public class GridBlocksTests : SceneTest
    {
        private readonly Managers m;
        private readonly GridBlocksPuzzle puzzle;
        /// <summary>
        /// Indexed [column, row]: column 0 is A and column 1 is B, and row 4 is the out-of-grid
        /// row.
        /// </summary>
        private readonly GridCell[,] cell = new GridCell[2, 5];
        private readonly GridShape s1, s2, s2r, s3, s4;
        /// <summary>
        /// Counted by the OnPuzzleCompletedEvent listener, so tests can check that completion fires
        /// once and only after its delay.
        /// </summary>
        private int completions;

        /// <summary>A grid of two columns (A west of B) and four rows; a fifth row south of it is out of the grid.</summary>
        public GridBlocksTests()
        {
            m = Scene.BuildManagers();
            // Without this listener the click at the end of the constructor could not dismiss the
            // puzzle intro.
            m.Dialog.Get<Button>("continueDialogButton").onClick.AddListener(m.Dialog.ContinueDialog);
            puzzle = Scene.Add<GridBlocksPuzzle>("Grid blocks");
            Level5 level = Scene.Level<Level5>("Level5", 5, "Evaluate", false, new List<QuestData> { Scene.Quest(503, "Plan the ward") }, puzzle);
            Scene.Fill(level.Set("meetingInteraction", Scene.Add<SimpleInteraction>("Meeting")));
            var table = Scene.Add<SimpleInteraction>("Ward plan", level);
            table.Get<UnityEvent>("InteractionEvent").AddListener(puzzle.StartPuzzle);

            var cells = new List<GridCell>();
            for (int c = 0; c < 2; c++)
            {
                for (int r = 0; r < 5; r++)
                {
                    // Cell [c, r] stands at x = c, z = -r, so a higher row lies further south;
                    // isOutOfGrid is set for row 4 only.
                    cells.Add(cell[c, r] = Scene.Fill(Scene.Add<GridCell>($"Cell {c}{r}").Set("isOutOfGrid", r == 4)));
                    cell[c, r].transform.position = new Vector3(c, 0, -r);
                }
            }
            foreach (GridCell c in cells)
            {
                // Column and row are read back from the position. The cell at (1, 0, -3), for
                // example, gives x = 1 and r = 3, with west neighbour cell[0,3] and south
                // neighbour cell[1,4]. Column 0 gets no west neighbour and row 4 no south one.
                int x = (int)c.transform.position.x, r = (int)-c.transform.position.z;
                c.Set("westNeighbour", x == 1 ? cell[0, r] : null).Set("southNeighbour", r < 4 ? cell[x, r + 1] : null);
            }
            var shapes = new List<GridShape> { (s1 = Scene.Add<BlockShape_1x1>("1x1")), (s2 = Scene.Add<BlockShape_1x2>("1x2")),
                (s2r = Scene.Add<BlockShape_1x2>("1x2 rotated").Set("rotated", true)), (s3 = Scene.Add<BlockShape_1x3>("1x3")), (s4 = Scene.Add<BlockShape_1x4>("1x4")) };
            // Shapes stand at x = 5 to 9 in list order: 1x1 at 5, 1x2 at 6, rotated 1x2 at 7, 1x3
            // at 8 and 1x4 at 9. A refused shape is expected back at its own x.
            for (int i = 0; i < shapes.Count; i++)
            {
                shapes[i].transform.position = new Vector3(5 + i, 0, 0);
                Scene.Fill(shapes[i]);
            }
            // Camera.main returns only an active, enabled camera with this tag.
            Scene.Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
            Scene.Fill(puzzle.Set("cells", cells).Set("shapes", shapes).Set("puzzleIntro", Scene.Dialog("Nora", "Fit the beds into the ward.")))
                .OnPuzzleCompletedEvent.AddListener(() => completions++);
            Scene.PlayLevels(m, false, level);
            EngineHost.Step(0.1f);

            // Sends the trigger message the engine would send, so the detector focuses the table
            // before the interact input starts the puzzle.
            m.Detector.SendMessage("OnTriggerEnter", table.GetComponent<Collider>());
            m.Input.DoInteraction();
            m.Dialog.Get<Button>("continueDialogButton").OnPointerClick(null);
        }

        private GameObject Cam => puzzle.Get<GameObject>("puzzleCam");
        /// <summary>
        /// The material name shows a cell's highlight: defaultMaterial, canFitMaterial or
        /// cantFitMaterial.
        /// </summary>
        private static string Shown(GridCell c) => c.Get<MeshRenderer>("meshRenderer").material.name;

        /// <summary>Picks the shape up and drags the pointer over the cells in turn.</summary>
        private static void Drag(GridShape shape, params GridCell[] over)
        {
            var pointer = new PointerEventData { position = new Vector2(900, 500) };
            shape.OnBeginDrag(pointer);
            shape.OnDrag(pointer);
            // The shape is taken to be over the last cell the pointer entered, not over the fixed
            // screen point, as the fit test shows.
            foreach (GridCell c in over) c.OnPointerEnter(pointer);
        }

        /// <summary>Drags the shape onto the cell and lets go; true when it stays there.</summary>
        private static bool Place(GridShape shape, GridCell target)
        {
            Drag(shape, target);
            shape.OnEndDrag(new PointerEventData());
            // A placed shape is moved onto the target cell; a refused one goes back to its
            // starting x, so comparing positions is enough.
            return shape.transform.position == target.transform.position;
        }

        [Fact]
        public void ShapesDraggedOntoTheGridFillItAndThePuzzleCompletes()
        {
            Assert.True(Cam.activeSelf);
            // A shape covers its target and the cells south of it. The 1x4 at A0 fills A0 to A3,
            // the 1x3 at B0 fills B0 to B2, and the 1x1 at B3 fills the last of the eight in-grid
            // cells.
            Assert.True(Place(s4, cell[0, 0]));
            Assert.True(Place(s3, cell[1, 0]));
            Assert.True(Place(s1, cell[1, 3]));

            // Completion waits 2 s: nothing at 1.9 s, one completion by 2.1 s, and the puzzle
            // camera is then off.
            EngineHost.Run(1.9f);
            Assert.Equal(0, completions);
            EngineHost.Run(0.2f);
            Assert.Equal(1, completions);
            Assert.False(Cam.activeSelf);
            // Once the puzzle is complete, a drag no longer places the 1x2, which stays at its
            // start x = 6.
            Assert.False(Place(s2, cell[0, 0]));
            Assert.Equal(new Vector3(6, 0, 0), s2.transform.position);
        }

        [Fact]
        public void AShapeFitsOnlyWhereAllItsCellsAreFreeAndInsideTheGridElseGoesBack()
        {
            // Over B1 the 1x4 would cover B1 to B4, and B4 is out of grid, so it can't be placed
            // and B3 shows cantFitMaterial.
            Drag(s4, cell[1, 1]);
            Assert.False(s4.CanBePlaced);
            Assert.Equal("cantFitMaterial", Shown(cell[1, 3]));
            // Over B0 it covers B0 to B3, all inside the grid, so it fits; B4 drops back to
            // default once it is no longer covered.
            cell[1, 0].OnPointerEnter(null);
            Assert.True(s4.CanBePlaced);
            Assert.Equal("canFitMaterial", Shown(cell[1, 3]));
            Assert.Equal("defaultMaterial", Shown(cell[1, 4]));
            // Letting go while the pointer is last over A4, an out-of-grid cell, sends the shape
            // back to x = 9 and clears the highlight.
            cell[0, 4].OnPointerEnter(null);
            s4.OnEndDrag(null);
            Assert.Equal(new Vector3(9, 0, 0), s4.transform.position);
            Assert.Equal("defaultMaterial", Shown(cell[1, 0]));

            // A rotated 1x2 covers its cell and the one west of it. At A0 there is no west cell,
            // so it is refused; at B0 it takes B0 and A0.
            Assert.False(Place(s2r, cell[0, 0]));
            Assert.True(Place(s2r, cell[1, 0]));
            // Refused because A0 is already held by the rotated 1x2. The next refusal follows
            // because the 1x2 at A3 would reach A4, which is out of grid.
            Assert.False(Place(s1, cell[0, 0]));
            Assert.False(Place(s2, cell[0, 3]));
            Assert.True(Place(s3, cell[0, 1]));
            Assert.True(Place(s2, cell[1, 1]));
            // B2 is taken by the 1x2 placed at B1, so the 1x1 is refused.
            Assert.False(Place(s1, cell[1, 2]));

            // Dropping the placed rotated 1x2 outside the grid sends it back to x = 7 and frees A0
            // and B0, so the 1x1 then fits at A0.
            Drag(s2r, cell[0, 4]);
            s2r.OnEndDrag(null);
            Assert.Equal(new Vector3(7, 0, 0), s2r.transform.position);
            Assert.True(Place(s1, cell[0, 0]));
            // B0 and B3 are still empty, so even after 3 s nothing completes and the puzzle camera
            // stays on.
            EngineHost.Run(3f);
            Assert.Equal(0, completions);
            Assert.True(Cam.activeSelf);
        }
    }
}
