using System;
using System.Collections.Generic;
using Assets.MasterChief.Scripts.Items;
using MasterChief;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The prefabs the game instantiates, built in code as engine templates: the board pieces and
    /// effects behind ObjectPooler (arrays in enum order), the Resources popups and the
    /// unlimited-lives item. Board pieces get no placeholders: their public Slot/Chip/Block fields
    /// are runtime links the prefab leaves empty.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>The pooler asset wired into GameController (holds every board prefab).</summary>
        public static ObjectPooler Pooler { get; private set; }
        /// <summary>The unlimited-lives item PurchaseManager instantiates.</summary>
        public static GameObject InfinityLive { get; private set; }

        /// <summary>A friend row of the friends lists and the inbox (its toggle right under the row).</summary>
        public static GameObject FriendRow { get; private set; }
        /// <summary>A row of the pre-level friends' ranking.</summary>
        public static GameObject FriendScoreRow { get; private set; }
        /// <summary>A chest of the world map (WorldMapElement instantiates one per chest): locked button, unclaimed button, claimed mark.</summary>
        public static GameObject WorldMapChest { get; private set; }

        /// <summary>Builds every prefab; call after each Engine.Reset (which drops templates).</summary>
        public static void Build()
        {
            Pooler = ScriptableObject.CreateInstance<ObjectPooler>();
            Set(Pooler, "emptySlot", Slot());
            Set(Pooler, "slotHighlight", Sprite("SlotHighlight"));
            Set(Pooler, "chipScoreText", Score());
            Set(Pooler, "orderView", OrderView());
            Set(Pooler, "chipList", Array(31, i => Chip((ChipType)i)));
            Set(Pooler, "blockList", Array(7, i => Block((BlockType)i)));
            Set(Pooler, "obstacleList", Array(1, i => Obstacle()));
            Set(Pooler, "effectList", Array(13, i => Effect(i)));
            Set(Pooler, "specialSlotList", Array(8, i => SpecialSlot(i)));
            Set(Pooler, "explosionChipSimpleList", Array(7, i => Animated("Explosion" + (ExplosionChipType)i, "typeExplosion", (ExplosionChipType)i, 0.5f, "FinishDestroyExplosion")));
            Set(Pooler, "explosionBlockerList", Array(7, i => Animated("" + (ExplosionBlockerType)i, "typeExplosionBlocker", (ExplosionBlockerType)i, 0.5f, "FinishDestroyExplosionBlocker")));
            Set(Pooler, "effectSpawnSpecialElement", Animated("EffectSpawnSpecial", null, null, 0.5f, "FinishDestroyEffectSpwanSpecialElement"));
            Set(Pooler, "effectDestroyElement", Animated("EffectDestroyElement", null, null, 0.5f, "FinishDestroyEffectDestroyElement"));
            Set(Pooler, "effectCollisonRock", Animated("EffectCollisionRock", null, null, 0.5f, "DestroyEffCollisionRock"));
            Set(Pooler, "effectJellyAppear", Animated("EffectJellyAppear", null, null, 0.5f, "DestroyEffAppearJelly"));
            Set(Pooler, "effectEnemyShootJelly", Sprite("EffectEnemyShootJelly"));
            Set(Pooler, "effectBombExplosion", Sprite("EffectBombExplosion"));
            Set(Pooler, "boosterFire", Fire("BoosterFire", false, 3f, "OnFinishAnimation"));
            Set(Pooler, "fireExplosion", Sprite("FireExplosion"));
            Set(Pooler, "objClearOneSlot", Fire("ClearOneSlot", true, 0.5f, "FinshedAniClearOneSlot"));
            Set(Pooler, "listEffHonor", Array(6, i => Honor((TypeHonor)i)));

            FriendRow = Engine.CreatePrefab("ItemFriend");
            ItemFriend friend = FriendRow.AddComponent<ItemFriend>();
            friend.friendName = Text("friendName", FriendRow.transform);
            friend.friendAvatar = Ui<Image>("friendAvatar", FriendRow.transform);
            friend.toggle = Ui<Toggle>("toggle", FriendRow.transform);
            Add<Image>(friend.toggle.gameObject);
            FriendScoreRow = Engine.CreatePrefab("ItemFriendScore");
            ItemFriendScore row = FriendScoreRow.AddComponent<ItemFriendScore>();
            row.avatar = Ui<Image>("avatar", FriendScoreRow.transform);
            row.displayName = Text("displayName", FriendScoreRow.transform);
            row.score = Text("score", FriendScoreRow.transform);
            row.rank = Text("rank", FriendScoreRow.transform);
            Finish(FriendRow, FriendScoreRow);

            WorldMapChest = Engine.CreatePrefab("ChestElement");
            ChestElement chest = WorldMapChest.AddComponent<ChestElement>();
            chest.NotUnlucked = Button("btnChestLocked", WorldMapChest.transform);
            chest.UnClaimed = Button("btnChestUnclaimed", WorldMapChest.transform);
            chest.Claimed = Ui<Image>("chestClaimed", WorldMapChest.transform);
            Finish(WorldMapChest);

            InfinityLive = Engine.CreatePrefab("ItemInfinityLive");
            InfinityLive.AddComponent<ItemInfinityLive>();

            GameObject info = Engine.CreatePrefab("PopupInfo");
            PopupInfo popupInfo = Panel<PopupInfo>(info, false);
            Text("message", info.transform, "No internet connection");
            Button("btnOk", info.transform, popupInfo, "Close");
            Finish(info);
            Resources.Register("PopupInfo/PopupInfo", info);

            GameObject quit = Engine.CreatePrefab("PopupQuitGame");
            PopupQuit popupQuit = Panel<PopupQuit>(quit, false);
            Text("message", quit.transform, "Do you want to quit?");
            Button("btnQuit", quit.transform, popupQuit, "QuitGame");
            Button("btnClose", quit.transform, popupQuit, "Show", "false");
            Finish(quit);
            Resources.Register("PopupInfo/PopupQuitGame", quit);
        }

        static GameObject[] Array(int n, Func<int, GameObject> make)
        {
            GameObject[] list = new GameObject[n];
            for (int i = 0; i < n; i++) list[i] = make(i);
            return list;
        }

        /// <summary>A prefab showing one sprite.</summary>
        static GameObject Sprite(string name)
        {
            GameObject go = Engine.CreatePrefab(name);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>The empty board cell: background, four borders, highlight and a layer-10 collider.</summary>
        static GameObject Slot()
        {
            GameObject go = Engine.CreatePrefab("Slot");
            go.layer = 10;
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = "Chip";
            sr.sortingOrder = -3;
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.78f, 0.78f);
            Slot slot = go.AddComponent<Slot>();
            Set(slot, "_renderer", sr);
            slot.borders = new List<SpriteRenderer>();
            foreach (string side in Enum.GetNames(typeof(SlotBorderDirection)))
                slot.borders.Add(Child<SpriteRenderer>("Border" + side, go.transform, false));
            Set(slot, "borderSpriteList", Blanks("border", 9));
            Set(slot, "oddBG", Blank("oddBG"));
            Set(slot, "evenBG", Blank("evenBG"));
            slot.highlight = Child<SpriteRenderer>("highlight", go.transform, false).gameObject;
            return go;
        }

        /// <summary>One chip prefab: the Chip class for its type, renderer, animator and body.</summary>
        static GameObject Chip(ChipType type)
        {
            int t = (int)type;
            Type cls = t <= 6 ? typeof(Chip) : t == 26 ? typeof(ToppingChip) : t <= 12 ? typeof(VerticalBreakChip) : t <= 18 ? typeof(HorizontalBreakChip)
                : t <= 24 ? typeof(BombChip) : t == 25 ? typeof(RainbowChip)
                : new[] { typeof(EnemyType1), typeof(EnemyType2), typeof(EnemyType3), typeof(EnemyType4) }[t - 27];
            GameObject go = Engine.CreatePrefab("Chip" + type);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = "Chip";
            sr.sortingOrder = 1;
            Animator animator = go.AddComponent<Animator>();
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            Chip chip = (Chip)go.AddComponent(cls);
            Set(chip, "_renderer", sr);
            Set(chip, "animator", animator);
            chip.rigidBody = body;
            Enemy enemy = chip as Enemy;
            if (enemy != null)
            {
                enemy.skeleton = go.AddComponent<SkeletonAnimation>();
                enemy.ANI_IDLE = "idle"; enemy.ANI_MOVE = "move"; enemy.ANI_HIT = "hit"; enemy.ANI_STUN = "stun";
                enemy.ANI_SMILE = "smile"; enemy.ANI_SCARE = "scare"; enemy.ANI_DEAD = "dead"; enemy.ANI_ATTACK = "attack";
                if (enemy is EnemyType2) Set(enemy, "skillCooldownTurn", 3);
            }
            return go;
        }

        /// <summary>
        /// One block prefab. Flags per type: ice and locks hold the chip in place, jelly and cream lie
        /// under a free chip, bricks fill the cell and break from neighbouring matches.
        /// </summary>
        static GameObject Block(BlockType type)
        {
            GameObject go = Engine.CreatePrefab("Block" + type);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = "Chip";
            sr.sortingOrder = 2;
            Block block = type == BlockType.Cream ? go.AddComponent<CreamBlock>() : go.AddComponent<Block>();
            bool brick = type == BlockType.Brick || type == BlockType.Brick2;
            bool holds = type == BlockType.Ice || type == BlockType.Locked;
            Set(block, "_renderer", sr);
            Set(block, "totalBreakTime", type == BlockType.Brick2 ? 2 : 1);
            Set(block, "canContainChip", !brick);
            Set(block, "canChipSwap", !brick && !holds);
            Set(block, "canChipDrop", !brick && !holds);
            Set(block, "breakByNeighbor", brick);
            Set(block, "isChipMatchable", !brick);
            Set(block, "isStickToChip", holds);
            Set(block, "isNotBreakByPreStartBooster", false);
            Set(block, "brokenSpriteList", Blanks("broken", 2));
            Set(block, "normalSprite", Blank("block"));
            block.ChipCategoryList = brick ? new List<byte>() : new List<byte> { 0, 1, 2, 3, 4 };
            return go;
        }

        static GameObject Obstacle()
        {
            GameObject go = Sprite("ObstacleEmpty");
            Set(go.AddComponent<Obstacle>(), "_renderer", go.GetComponent<SpriteRenderer>());
            return go;
        }

        /// <summary>Special cells by SlotSpecialType: conveyors 1-4, topping collector 5, teleports 6-7.</summary>
        static GameObject SpecialSlot(int type)
        {
            GameObject go = Sprite("SpecialSlot" + type);
            SpecialSlot s = type >= 1 && type <= 4 ? go.AddComponent<Conveyor>() : type == 5 ? go.AddComponent<CollectTopping>()
                : type >= 6 ? (SpecialSlot)go.AddComponent<Teleport>() : go.AddComponent<SpecialSlot>();
            Set(s, "_renderer", go.GetComponent<SpriteRenderer>());
            s.typeSlotSpecial = (TYPE_SLOT_SPECIAL)type;
            return go;
        }

        /// <summary>
        /// Line and booster effects by index (0 bomb/bonus with a trail child, 1 teeth sweep, 2
        /// monster sweep, 1-12 striped-chip lines); each returns to its own pool.
        /// </summary>
        static GameObject Effect(int index)
        {
            GameObject go = Sprite("Effect" + index);
            Child<SpriteRenderer>("trail", go.transform);
            SpecialChipEffect eff = go.AddComponent<SpecialChipEffect>();
            Set(eff, "type", (EffectType)index);
            Set(eff, "speedMove", 15f);
            eff.isRunUpdate = index == (int)EffectType.Teeth || index == (int)EffectType.Monster;
            return go;
        }

        /// <summary>
        /// An effect whose animation clip calls an ItemAnimationEvent method when it ends (which
        /// returns the object to its pool); field/value set the pool key on the event component.
        /// </summary>
        static GameObject Animated(string name, string field, object value, float length, string eventMethod)
        {
            GameObject go = Sprite(name);
            Animator animator = go.AddComponent<Animator>();
            animator.AddClip("", length, eventMethod);
            ItemAnimationEvent ev = go.AddComponent<ItemAnimationEvent>();
            if (field != null) Set(ev, field, value);
            return go;
        }

        /// <summary>A praise banner: the animated child returns its parent to the honor pool.</summary>
        static GameObject Honor(TypeHonor type)
        {
            GameObject go = Engine.CreatePrefab("Honor" + type);
            GameObject anim = Obj("anim", go.transform);
            anim.AddComponent<SpriteRenderer>();
            anim.AddComponent<Animator>().AddClip("", 1f, "DestroyHonor");
            Set(anim.AddComponent<ItemAnimationEvent>(), "honorType", type);
            return go;
        }

        /// <summary>Booster fire / clear-one-slot effects driven by FireBooster's animation events.</summary>
        static GameObject Fire(string name, bool onChild, float length, string eventMethod)
        {
            GameObject go = Engine.CreatePrefab(name);
            GameObject anim = onChild ? Obj("anim", go.transform) : go;
            anim.AddComponent<SpriteRenderer>();
            anim.AddComponent<Animator>().AddClip("", length, eventMethod);
            anim.AddComponent<FireBooster>().ANI_IDLE = "idle";
            return go;
        }

        /// <summary>The floating score: one ImgScore per TypePoint, each with three digit renderers.</summary>
        static GameObject Score()
        {
            GameObject go = Engine.CreatePrefab("ItemScore");
            ItemScore score = go.AddComponent<ItemScore>();
            Set(score, "StartPosScore", Obj("StartPosScore", go.transform).transform);
            Set(score, "target", new Vector3(0f, 0.6f, 0f));
            Set(score, "moveTime", 0.6f);
            Set(score, "moveCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(score, "fadeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            ImgScore[] scores = new ImgScore[Enum.GetValues(typeof(TypePoint)).Length];
            for (int i = 0; i < scores.Length; i++)
            {
                scores[i] = Child<ImgScore>("Score" + (TypePoint)i, go.transform, false);
                scores[i].spriteScores = new SpriteRenderer[3];
                for (int j = 0; j < 3; j++) scores[i].spriteScores[j] = Child<SpriteRenderer>("digit" + j, scores[i].transform);
                scores[i].spriteNumber1 = Blanks("number1_", 3).ToArray();
                scores[i].spriteNumber2 = Blanks("number2_", 3).ToArray();
            }
            Set(score, "objScores", scores);
            return go;
        }

        /// <summary>A customer's order bubble for Order levels: three target views and the customer with its animation names.</summary>
        static GameObject OrderView()
        {
            GameObject go = Engine.CreatePrefab("OrderView");
            go.AddComponent<SortingGroup>();
            OrderView view = go.AddComponent<OrderView>();
            view.targetList = new List<SimpleTarget>();
            for (int i = 0; i < 3; i++) view.targetList.Add(Target("target" + i, go.transform));
            Finish(go);
            CustomerAnimation customer = view.customer;
            customer.ANI_TAKE_CAKE = "take_cake"; customer.ANI_IDLE = "idle"; customer.ANI_MOVE = "move"; customer.ANI_MOVE_OUT = "move_out";
            return go;
        }

        /// <summary>A target view (icon, count, animator, fly-to point); used by prefabs and the HUD.</summary>
        public static SimpleTarget Target(string name, Transform parent)
        {
            GameObject go = UiObj(name, parent);
            go.AddComponent<Animator>();
            SimpleTarget target = go.AddComponent<SimpleTarget>();
            target.transPos = UiObj("transPos", go.transform).transform;
            return target;
        }
    }
}
