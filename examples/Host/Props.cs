// The level props of the maps (2-11), one builder per prop type, placed by x along the one floor
// (its top at y = -2.5) so the local player meets them walking Right from the born points, and the
// electricity walking Left. Every map gets the same layout, in the same order (clients refer to
// coins, boxes, buttons and floors by their index), and the CountDown maps add countdown buttons.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private static GameObject keyPrefab;

        static partial void BuildProps(int index)
        {
            Electricity(-10);
            Coins(2, 3, 6);
            Boxes(9, 14);
            if (index >= 7 && index <= 10)
            {
                // GameController.mapDic: 7-10 are the CountDown maps
                CountDownButtons(0.5f, 17);
            }
            WallButton(20);
            FallingFloor(24);
            Spring("Spring", 28);
            Spring("Spring1", 34);
            Enlarge(41);
            Reduce(44);
            MovingWall(48);
            MovingPlatforms(53, 58);
            Door(62);
            Respawn(66);
        }

        /// <summary>
        /// A part of the floor sunk into the ground, its top flush with the floor's.
        /// </summary>
        private static GameObject Pad(string name, Transform parent, float x, float width)
        {
            GameObject go = Make(name, parent, x, -2.75f);
            go.layer = GroundLayer;
            Box(go, width, 0.5f);
            return go;
        }

        /// <summary>
        /// A flat trigger lying on the floor.
        /// </summary>
        private static GameObject Plate(string name, Transform parent, float x)
        {
            GameObject go = Make(name, parent, x, -2.35f);
            Box(go, 1, 0.3f, true);
            return go;
        }

        private static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
        {
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.bodyType = type;
            return body;
        }

        private static void Coins(float x, int count, float keyX)
        {
            GameObject gold = Make("CollectionGold");
            CollectionGold collection = gold.AddComponent<CollectionGold>();
            if (keyPrefab == null)
            {
                keyPrefab = Engine.Prefab("Key", key =>
                {
                    key.tag = "Key";
                    key.AddComponent<SpriteRenderer>();
                    Box(key, 0.5f, 0.5f, true);
                    Body(key, RigidbodyType2D.Kinematic);
                    key.AddComponent<Key>();
                });
            }
            Set(collection, "keyObject", keyPrefab);
            Set(collection, "keyPos", new Vector3(keyX, -2, 0));
            for (int i = 0; i < count; i++)
            {
                GameObject coin = Make("Coin" + i, gold.transform, x + i, -2);
                coin.tag = "Collection";
                coin.AddComponent<SpriteRenderer>();
                Box(coin, 0.5f, 0.5f, true);
            }
        }

        private static void Door(float x)
        {
            GameObject go = Make("Door", null, x, -1.5f);
            Box(go, 3, 2, true);
            Door door = go.AddComponent<Door>();
            Set(door, "door_Close", Make("door_Close", go.transform));
            Set(door, "door_Open", Make("door_Open", go.transform, active: false));
        }

        /// <summary>
        /// A horizontal box standing on the floor, pushed by one player, and a vertical box sunk into
        /// the floor as a lift, raised by one player standing on it.
        /// </summary>
        private static void Boxes(float hlX, float vlX)
        {
            Transform parent = Make("BaseBox").AddComponent<BaseBox>().transform;
            GameObject hl = Make("BoxHl", parent, hlX, -2);
            hl.tag = "BoxHl";
            hl.layer = BoxLayer;
            Box(hl, 1, 1);
            Body(hl, RigidbodyType2D.Static);
            NumberBoxHl boxHl = hl.AddComponent<NumberBoxHl>();
            Set(boxHl, "playerNumber", 1);
            Set(boxHl, "hlSpeed", 1f);
            Set(boxHl, "top", Make("TopEnd", parent, hlX, 0).transform);
            Set(boxHl, "left", Make("LeftEnd", parent, -20, -2).transform);
            Set(boxHl, "right", Make("RightEnd", parent, 100, -2).transform);
            Set(boxHl, "numberText", Number(hl));

            GameObject vl = Make("BoxVl", parent, vlX, -3);
            vl.tag = "BoxVl";
            vl.layer = BoxLayer;
            Box(vl, 1.5f, 1);
            Box(vl, 1.5f, 0.5f, true).offset = new Vector2(0, 0.75f);
            Body(vl, RigidbodyType2D.Static);
            NumberBoxVl boxVl = vl.AddComponent<NumberBoxVl>();
            Set(boxVl, "playerNumber", 1);
            Set(boxVl, "top", Make("TopEnd", parent, vlX, -1).transform);
            Set(boxVl, "bottom", Make("BottomEnd", parent, vlX, -3).transform);
            Set(boxVl, "numberText", Number(vl));
        }

        /// <summary>
        /// The sprite over a box showing how many more players it needs.
        /// </summary>
        private static GameObject Number(GameObject box)
        {
            GameObject go = Make("Number", box.transform, 0, 1);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>
        /// A button on the floor that widens the wall hanging above it, and narrows it back.
        /// </summary>
        private static void WallButton(float x)
        {
            Transform parent = Make("BaseWall").AddComponent<BaseWall>().transform;
            GameObject go = Plate("BtnWall", parent, x);
            BtnWall button = go.AddComponent<BtnWall>();
            button.isBack = true;
            button.wallSize = 3;
            button.hlSwitch = true;
            button.scaleTime = 1;
            Set(button, "btn_On", Make("btn_On", go.transform));
            GameObject wall = Make("Wall", parent, x, 1.5f);
            wall.layer = GroundLayer;
            Box(wall, 1, 0.5f);
            Set(button, "moveItem", wall);
        }

        private static void FallingFloor(float x)
        {
            GameObject go = Make("FallGround");
            Set(go.AddComponent<FallGround>(), "fallTime", 1f);
            GameObject floor = Pad("Floor", go.transform, x, 2);
            floor.tag = "FallGround";
            Body(floor, RigidbodyType2D.Kinematic);
        }

        private static void Spring(string tag, float x)
        {
            Pad(tag, null, x, 1).tag = tag;
        }

        private static void Enlarge(float x)
        {
            GameObject go = Plate("BtnEnlarge", null, x);
            Set(go.AddComponent<BtnEnlarge>(), "btn_Enlarge_on", Make("btn_Enlarge_on", go.transform));
        }

        private static void Reduce(float x)
        {
            GameObject go = Plate("BtnReduce", null, x);
            Set(go.AddComponent<BtnReduce>(), "btn_Reduce_on", Make("btn_Reduce_on", go.transform));
        }

        /// <summary>
        /// A wall patrolling 2 units either side of x, above the player's jump.
        /// </summary>
        private static void MovingWall(float x)
        {
            GameObject go = Make("MoveWall", null, x, 1.5f);
            go.layer = GroundLayer;
            Box(go, 1, 1);
            Body(go, RigidbodyType2D.Kinematic);
            MoveWall wall = go.AddComponent<MoveWall>();
            wall.hlSwitch = true;
            wall.hlSpeed = 1;
            Set(wall, "left", Make("LeftEnd", go.transform, -2).transform);
            Set(wall, "right", Make("RightEnd", go.transform, 2).transform);
        }

        /// <summary>
        /// Overhead platforms: MoveHl patrols 2 units either side of hlX, MoveVl goes 1.5 units down
        /// from y = 1.5 and back (its target below it).
        /// </summary>
        private static void MovingPlatforms(float hlX, float vlX)
        {
            GameObject hl = Make("MoveHl", null, hlX, 1);
            hl.transform.localScale = new Vector3(1, 3, 1);
            hl.layer = GroundLayer;
            Box(hl, 2, 0.1f);
            Body(hl, RigidbodyType2D.Kinematic);
            MoveHl moveHl = hl.AddComponent<MoveHl>();
            moveHl.hlSpeed = 1;
            Set(moveHl, "left", Make("LeftEnd", hl.transform, -2).transform);
            Set(moveHl, "right", Make("RightEnd", hl.transform, 2).transform);

            GameObject vl = Make("MoveVl", null, vlX, 1.5f);
            vl.layer = GroundLayer;
            Box(vl, 2, 0.3f);
            Body(vl, RigidbodyType2D.Kinematic);
            MoveVl moveVl = vl.AddComponent<MoveVl>();
            Set(moveVl, "vlSpeed", 1f);
            Set(moveVl, "targetTrans", Make("Target", vl.transform, 0, -1.5f).transform);
        }

        private static void Respawn(float x)
        {
            GameObject go = Make("RespawnLine", null, x, -1.5f);
            Box(go, 0.5f, 3, true);
            RespawnLine line = go.AddComponent<RespawnLine>();
            Set(line, "pointX", -2f);
            Set(line, "pointY", 2f);
        }

        private static void Electricity(float x)
        {
            GameObject go = Make("Electricity", null, x, -2);
            Box(go, 1, 1, true);
            Set(go.AddComponent<Electricity>(), "fallTime", 2f);
        }

        /// <summary>
        /// Countdown buttons: each a trigger tagged CountDown with its sprite and its lit sprite
        /// (the second, which BtnOff hides).
        /// </summary>
        private static void CountDownButtons(params float[] xs)
        {
            Transform parent = Make("BtnCountDown").AddComponent<BtnCountDown>().transform;
            for (int i = 0; i < xs.Length; i++)
            {
                GameObject go = Plate("CountDown" + i, parent, xs[i]);
                go.tag = "CountDown";
                go.AddComponent<SpriteRenderer>();
                Make("On", go.transform).AddComponent<SpriteRenderer>();
            }
        }
    }
}
