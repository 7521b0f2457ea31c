/*
 * One cell of a Map grid. It holds a main ModelObject (a chip model, animation frame, link to a
 * parent cell and building references) and a stack of underlying ModelObjects, and it answers
 * model, frame, building, height and position queries from them. Model changes go through
 * SetModelId, which refreshes the map's model table and the offscreen image unless the map is
 * loading or updates are off. BuildEnd and DestructEnd recompute merge frames for this cell and
 * its neighbours, then the cached height. Saving is symmetric: Serialize writes the cell,
 * Deserialize reads it back, and DeserializeFinal must run afterwards to turn stored building
 * indices into Building references.
 */
using System;
using java.io;
using java.util;
using bririlin;
using bririlin.unity;
using bririlin.unity.math;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using data;

namespace game
{
    public class MapChip
    {
        /// <summary>
        /// Shared by every MapChip and filled lazily by the first Init call, so later chips reuse
        /// the same AppData instance.
        /// </summary>
        private static AppData apdat_;

        public Map map_;     // 親のマップ

        public int xi_, yi_;       // グリッド左上座標
        /// <summary>
        /// Set only in Init when a map is given: grid position times 24 pixels. For example, cell
        /// (3,2) draws at (72,48). A chip built with the parameterless constructor keeps (0,0).
        /// </summary>
        public int drawX_, drawY_; // 描画左上座標
        /// <summary>
        /// Cache read by GetHeight. It changes only when UpdateHeight runs, so it goes stale after
        /// any model or under-stack change until UpdateHeight is called (BuildEnd does this).
        /// </summary>
        public int height_;			// GetHeightの高速化
        public bool visible_;

        /// <summary>
        /// Null when the cell holds nothing. It can exist with a null model_ while it still carries
        /// a parent link or a building, because SetModelId keeps the object in that case.
        /// </summary>
        public ModelObject modelObj_;       // 通常モデルの本物

        /// <summary>
        /// Null when empty. Index 0 is the top entry, which GetUnderStackTop,
        /// GetUnderStackTopModel, MergeAround, UpdateHeight and IsWalk read. Every mutation
        /// replaces the whole array.
        /// </summary>
        public ModelObject[] usModelObj_;   // 敷物

        /// <summary>
        /// Pending {kind, building index} pairs. The list exists only between Deserialize and
        /// DeserializeFinal.
        /// </summary>
        private FastVector deserializeBuildings_;
        private const int DESERIALISE_MODEL_BUILDING = 0;
        private const int DESERIALISE_MODEL_SBUILDING = 1;

        public const int US_ID = 0;
        public const int US_FRAME = 1;
        public const int US_PARENT_XI = 2;
        public const int US_PARENT_YI = 3;

        /// <summary>
        /// Indices into POS in row-major order: index = row*3 + column, with rows up/middle/bottom
        /// and columns left/center/right. For example, middle-right = 1*3 + 2 = 5.
        /// </summary>
        public const int POS_UP_LEFT = 0;
        public const int POS_UP_CENTER = 1;
        public const int POS_UP_RIGHT = 2;
        public const int POS_MIDDLE_LEFT = 3;
        public const int POS_MIDDLE_CENTER = 4;
        public const int POS_MIDDLE_RIGHT = 5;
        public const int POS_BOTTOM_LEFT = 6;
        public const int POS_BOTTOM_CENTER = 7;
        public const int POS_BOTTOM_RIGHT = 8;

        /// <summary>
        /// Creates a chip with no map. Init then skips the draw-position setup, and map-dependent
        /// calls such as SetModelId or GetCenter need map_ assigned later.
        /// </summary>
        public MapChip()
        {
            Init(null, 0, 0);
        }

        public MapChip(Map map, int xi, int yi)
        {
            Init(map, xi, yi);
        }

        /// <summary>
        /// Shared by both constructors. It records the grid position, derives the pixel position
        /// only when a map exists, and starts the cell as visible.
        /// </summary>
        private void Init(Map map, int xi, int yi)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }

            map_ = map;
            xi_ = xi;
            yi_ = yi;
            if (map != null)
            {
                drawX_ = xi * 24;
                drawY_ = yi * 24;
            }
            visible_ = true;
        }

        // 指定建築物があればそれを,なければ下のモデルを取得する
        public ChipModel GetModel()
        {
            return GetModel(true);
        }

        /// <summary>
        /// When building is true and the main object has a building, the building's model wins over
        /// the cell's own model_. Returns null when there is no main object.
        /// </summary>
        public ChipModel GetModel(bool building)
        {
            if (modelObj_ == null)
            {
                return null;
            }
            if (building && modelObj_.building_ != null)
            {
                return modelObj_.building_.GetModel();
            }

            return modelObj_.model_;
        }

        public int GetModelId()
        {
            return GetModelId(true);
        }

        /// <summary>
        /// Maps a missing model to -1. This is the same sentinel that SetModelId accepts for "no
        /// model".
        /// </summary>
        public int GetModelId(bool building)
        {
            ChipModel model = GetModel(building);
            if (model == null)
            {
                return -1;
            }
            else
            {
                return model.id_;
            }
        }

        /// <summary>
        /// Keeps the current frame, or 0 when the cell is empty. For example, changing the model of
        /// a cell at frame 3 leaves it at frame 3.
        /// </summary>
        public void SetModelId(int id)
        {
            int frame = 0;
            if (modelObj_ != null)
            {
                frame = modelObj_.frame_;
            }
            SetModelId(id, frame);
        }

        /// <summary>
        /// Id -1 clears the model; any other id indexes AppData's chipModels_ table directly.
        /// </summary>
        public void SetModelId(int id, int frame)
        {
            ChipModel model;
            if (id == -1)
            {
                model = null;
            }
            else
            {
                model = apdat_.chipModels_[id];
            }

            // An identical model and frame returns before the refresh below, so repeated calls
            // cost nothing.
            if (modelObj_ != null && model == modelObj_.model_
                && modelObj_.frame_ == frame)
            { // 全く同じなら何もしない
                return;
            }

            // 中身があるかどうか
            if (model == null)
            { // 中身が無くて
            	// The object is dropped only when it has no parent link and no building. Otherwise
            	// it is kept with a null model, so those links survive.
            	if (modelObj_ != null && modelObj_.parentXi_ == -1 && modelObj_.building_ == null)
                { // 親がないならnull
                    modelObj_ = null;
                }
                else if (modelObj_ != null)
                {
                    modelObj_.model_ = null;
                    modelObj_.frame_ = frame;
                }
            }
            else
            {
                if (modelObj_ == null)
                {
                    modelObj_ = new ModelObject();
                }
                modelObj_.model_ = model;
                modelObj_.frame_ = frame;
            }
            // Skipped while the map is loading or updates are off. Callers in that state get no
            // model-table or offscreen refresh from here.
            if (!map_.loading_ && map_.update_)
            {
                map_.UpdateModelTable();
                apdat_.frmGame_.ResetOffscreen();
            }
        }

        /// <summary>
        /// Scans from the top (index 0) down and returns the first entry that has a model, or null
        /// when none has one.
        /// </summary>
        public ChipModel GetUnderStackModel()
        {
            for (int i = 0; i < GetUnderStackSize(); i++)
            {
                ModelObject m_obj = GetUnderStack(i);
                if (m_obj.model_ != null)
                {
                    return m_obj.model_;
                }
            }
            return null;
        }

        // 配置建築物を取得する(ない場合はnullを返す)
        public Building GetBuilding()
        {
            // A cell inside a multi-cell structure (parentXi_ != -1) reports the building stored
            // on its parent cell's object, which may itself be null. Otherwise it returns the
            // cell's own building_.
            if (modelObj_ == null)
            {
                return null;
            }
            else if (modelObj_.parentXi_ != -1
            && map_.mapchips_[modelObj_.parentYi_][modelObj_.parentXi_].modelObj_ != null)
            {
                return map_.mapchips_[modelObj_.parentYi_][modelObj_.parentXi_].modelObj_.building_;
            }
            else
            {
                return modelObj_.building_;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this ignores the parent link. With var_struct set,
        /// the map's structure building under this cell takes precedence, then the cell's own
        /// building_.
        /// </summary>
        public Building GetBuilding(bool var_struct)
        {
            if (var_struct)
            {
                Building st_building = GetStructBuilding();
                if (st_building != null)
                {
                    return st_building;
                }
            }
            if (modelObj_ == null)
            {
                return null;
            }
            else
            {
                return modelObj_.building_;
            }
        }

        /// <summary>
        /// Creates the main object if needed, stores the building and clears the cell's own model
        /// at frame 0. The object survives because building_ is now set. The offscreen reset runs
        /// even while the map is loading.
        /// </summary>
        public void SetBuilding(Building building)
        {
            if (modelObj_ == null)
            {
                modelObj_ = new ModelObject();
            }
            modelObj_.building_ = building;
            SetModelId(-1, 0);

            apdat_.frmGame_.ResetOffscreen();
        }

        // 指定建築物があればそれのフレーム,なければ下のモデルのフレームを取得する
        public int GetFrame()
        {
            return GetFrame(true);
        }

        /// <summary>
        /// Mirrors GetModel(bool): a building's frame wins when building is true. An empty cell
        /// reports frame 0.
        /// </summary>
        public int GetFrame(bool building)
        {
            if (modelObj_ == null)
            {
                return 0;
            }
            if (building && modelObj_.building_ != null)
            {
                return modelObj_.building_.GetFrame();
            }
            else
            {
                return modelObj_.frame_;
            }
        }

        /// <summary>
        /// Silently does nothing on an empty cell, so a frame cannot be set before a model or
        /// building exists.
        /// </summary>
        public void SetFrame(int frame)
        {
            if (modelObj_ == null)
            {
                return;
            }
            modelObj_.frame_ = frame;
        }

        /// <summary>
        /// Returns 0 unless the main object has a building.
        /// </summary>
        public int GetBuildFrame()
        {
            if (modelObj_ != null && modelObj_.building_ != null)
            {
                return modelObj_.building_.GetBuildFrame();
            }
            return 0;
        }

        #region  建設終了
        public void BuildEnd()
        {
            BuildEnd(false);
        }

        /// <summary>
        /// Runs after construction finishes. If the effective model has flag 256 set, its frame is
        /// recomputed from the map's merge rules, and flag 1024 decides whether the building or the
        /// cell receives the new model and frame.
        /// </summary>
        public void BuildEnd(bool skip)
        {
            ChipModel model = GetModel();
            if (model != null && Check(256))
            {
                // GetMergeFrame returns -1 when no merge frame applies. The model's own default
                // frame is then used, clamped through AppData.ClampMin with 0.
                int frame = map_.GetMergeFrame(xi_, yi_, GetModelId());
                if (frame == -1)
                {
                    frame = AppData.ClampMin(model.frame_, 0);
                }

                if (Check(1024))
                {
                    Building build = GetBuilding();
                    build.SetModelId(model.id_, frame);
                }
                else
                {
                    SetModelId(model.id_, frame);
                }
            }

            // Neighbours are merged and the height is recached only after the model and frame
            // above are final, so both see the new state.
            MergeAround();
            UpdateHeight();

            if (!map_.loading_ && map_.update_)
            {
                apdat_.frmGame_.ResetOffscreen();
            }
        }
        #endregion
        #region 解体終了

        public void DestructEnd()
        {
            DestructEnd(true);
        }

        /// <summary>
        /// Clears the main object entirely, parent link and building included, then reruns
        /// BuildEnd. With no model left, BuildEnd only merges the neighbours and recaches the
        /// height.
        /// </summary>
        public void DestructEnd(bool dust)
        {
            ChipModel model = GetModel();
            if (dust && model != null && model.Check(4096))
            {
                // The smoke position is the cell's pixel centre: 12 is half of the 24-pixel cell.
                apdat_.destructSmokes_.AddElement(new int[] { drawX_ + 12, drawY_ + 12, 0 });
            }
            modelObj_ = null;
            // With modelObj_ already null this changes nothing on the cell, but it still refreshes
            // the model table and offscreen image when the map is not loading.
            SetModelId(-1, 0);
            BuildEnd();
        }

        #endregion

        // 自分を４方向で建物のモデルが違う場合は合わせる
        public void MergeAround()
        {
            // The merge distance is the width of the top under-stack model. Nothing happens when
            // the under-stack is empty.
            ChipModel model = GetUnderStackTopModel();

            if (model != null)
            {
                MergeAround(model.GetWidthNum());
            }
        }

        /// <summary>
        /// Updates only the four neighbours at distance range, never this cell. For example, cell
        /// (5,5) with range 2 visits (5,3), (7,5), (5,7) and (3,5). Each neighbour's top
        /// under-stack entry gets its merge frame.
        /// </summary>
        public void MergeAround(int range)
        {
            Map map = map_;
            int[][] ROUNDS = new int[][]{
			new int[]{0, -1},
			new int[]{1, 0},
			new int[]{0, +1},
			new int[]{-1, 0}
		};

            for (int i = 0; i < ROUNDS.Length; i++)
            {
                int xi = xi_ + ROUNDS[i][0] * range;
                int yi = yi_ + ROUNDS[i][1] * range;

                // Neighbours outside the map are skipped, so edge cells merge with fewer than four
                // cells.
                if (!map.CheckDataRange(xi, yi))
                {
                    continue;
                }

                MapChip chip = map.mapchips_[yi][xi];
                ChipModel model = chip.GetUnderStackTopModel();
                ModelObject m_obj = chip.GetUnderStackTop();
                if (model == null || m_obj == null)
                {
                    continue;
                }
                // Child cells of a multi-cell structure are left alone. Only entries without a
                // parent link are re-framed.
                if (m_obj.parentXi_ != -1)
                {
                    continue;
                }

                // Only models with flag 256 take part in merging. Others keep their frame.
                if (!model.Check(256))
                {
                    continue;
                }
                int frame = map.GetMergeFrame(xi ,yi, model.id_);
                if (frame == -1)
                {
                    frame = AppData.ClampMin(model.frame_, 0);
                }

                m_obj.frame_ = frame;
            }
        }

        /// <summary>
        /// A structure building under the cell takes precedence; otherwise the model's removal_
        /// value is used. An empty cell costs 0.
        /// </summary>
        public int GetDestructCost()
        {
            Building building = GetStructBuilding();
            if (building != null)
            {
                return building.GetDestructCost();
            }

            else if (GetModel() != null)
            {
                return GetModel().removal_;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The building's model replaces the cell's own model when a building is present. An empty
        /// cell, or one with no model, answers false for every flag.
        /// </summary>
        public bool Check(int flag)
        {
            ChipModel model = null;
            if (modelObj_ != null)
            {
                model = modelObj_.model_;
                if (modelObj_.building_ != null)
                {
                    model = modelObj_.building_.GetModel(true);
                }
            }
            if (model == null)
            {
                return false;
            }

            return model.Check(flag);
        }

        public bool IsConstructing()
        {
            if (modelObj_ != null && modelObj_.building_ != null)
            {
                return modelObj_.building_.IsConstructing();
            }
            return false;
        }

        #region シリアライズ
        /// <summary>
        /// Layout: a marker byte (0x01 or -1). If present, model id (short), frame (byte), building
        /// index (short), structure building index (short), parent x and y (bytes). Then the
        /// under-stack count (byte), four shorts per entry, and the visibility flag. Deserialize
        /// reads in exactly this order.
        /// </summary>
        public void Serialize(OutputStream os)
        {
            if (modelObj_ != null)
            {
                StreamUtil.WriteByte(os, 0x01); // 値入れ判定用
                short model = -1;
                if (modelObj_.model_ != null)
                {
                    model = (short) modelObj_.model_.id_;
                }
                short building = -1;
                if (modelObj_.building_ != null)
                {
                    // Buildings are saved as their index in map_.buildings_, so that list must be
                    // restored in the same order before DeserializeFinal resolves them.
                    building = (short) map_.buildings_.IndexOf(modelObj_.building_);
                }
                short st_building = -1;
                if (modelObj_.structBuilding_ != null)
                {
                    st_building = (short) map_.buildings_.IndexOf(modelObj_.structBuilding_);
                }

                StreamUtil.WriteShort(os, model);
                // Frame and parent coordinates are cast to sbyte here, while the under-stack below
                // stores the same kinds of values as shorts.
                StreamUtil.WriteByte(os, (sbyte) modelObj_.frame_);
                StreamUtil.WriteShort(os, building);
                StreamUtil.WriteShort(os, st_building);
                StreamUtil.WriteByte(os, (sbyte) modelObj_.parentXi_);
                StreamUtil.WriteByte(os, (sbyte) modelObj_.parentYi_);
            }
            else
            {
                StreamUtil.WriteByte(os, -1); // 値入れない判定用
            }

            // The entry count is written as a single byte, followed by four shorts per entry.
            StreamUtil.WriteByte(os, (sbyte) GetUnderStackSize());
            for (int i = 0; i < GetUnderStackSize(); i++)
            {
                ModelObject modelObj = GetUnderStack(i);
                StreamUtil.WriteShort(os, (short) modelObj.GetModelId());
                StreamUtil.WriteShort(os, (short) modelObj.frame_);
                StreamUtil.WriteShort(os, (short) modelObj.parentXi_);
                StreamUtil.WriteShort(os, (short) modelObj.parentYi_);
            }

            StreamUtil.WriteBoolean(os, visible_);
        }

        /// <summary>
        /// Reads the layout written by Serialize. Building references are only recorded here;
        /// DeserializeFinal turns them into objects.
        /// </summary>
        public void Deserialize(InputStream stream)
        {
            deserializeBuildings_ = new FastVector();
            int check = StreamUtil.ReadByte(stream);
            if (check != -1)
            {
                int model = StreamUtil.ReadShort(stream);
                int frame = StreamUtil.ReadByte(stream);
                int building = StreamUtil.ReadShort(stream);
                int st_building = StreamUtil.ReadShort(stream);
                int par_xi = StreamUtil.ReadByte(stream);
                int par_yi = StreamUtil.ReadByte(stream);
                
                modelObj_ = new ModelObject();
                modelObj_.parentXi_ = par_xi;
                modelObj_.parentYi_ = par_yi;
                // The parent fields are set before SetModelId, so its null-model branch sees the
                // parent link and keeps the object for a child cell.
                SetModelId(model, frame);

                // Indices are queued rather than resolved, because resolution looks them up in
                // map_.buildings_ in DeserializeFinal.
                if (building != -1)
                {
                    deserializeBuildings_.AddElement(new int[] { DESERIALISE_MODEL_BUILDING, building });
                }

                if (st_building != -1)
                {
                    deserializeBuildings_.AddElement(new int[] { DESERIALISE_MODEL_SBUILDING, st_building });
                }
            }

            // The stack is reset before the loop, because AddUnderStack appends to whatever array
            // is already there.
            usModelObj_ = null;

            int numStack = StreamUtil.ReadByte(stream);
            for (int i = 0; i < numStack; i++)
            {
                short model = StreamUtil.ReadShort(stream);
                short frame = StreamUtil.ReadShort(stream);
                short par_xi = StreamUtil.ReadShort(stream);
                short par_yi = StreamUtil.ReadShort(stream);

                AddUnderStack(model, frame, par_xi, par_yi);
            }

            visible_ = StreamUtil.ReadBoolean(stream);
        }

        /// <summary>
        /// Must run once after each Deserialize: it resolves the queued indices against
        /// map_.buildings_, then discards the queue. A second call without a new Deserialize would
        /// find deserializeBuildings_ null.
        /// </summary>
        public void DeserializeFinal()
        {
            for (int i = 0; i < deserializeBuildings_.Size(); i++)
            {
                int[] list = (int[]) deserializeBuildings_.ElementAt(i);
                if (list[0] == DESERIALISE_MODEL_BUILDING) {
                    // If the main object was not kept during Deserialize, the building reference
                    // is skipped.
                    if (modelObj_ != null) {
                        modelObj_.building_ = map_.buildings_.ElementAt(list[1]);
                    }
                } else if (list[0] == DESERIALISE_MODEL_SBUILDING) {
                    if (modelObj_ != null) {
                        modelObj_.structBuilding_ = map_.buildings_.ElementAt(list[1]);
                    }
                }
            }

            deserializeBuildings_.RemoveAllElements();
            deserializeBuildings_ = null;
        }
        #endregion

        // 描画座標からチップ中心座標を求める
        public int[] GetCenter()
        {
            return GetCenter(0, 0);
        }

        // 描画座標からチップ中心座標を求める
        public int[] GetCenter(int ofsX, int ofsY)
        {
            // The centre comes from the map's cell geometry for this grid position, shifted by the
            // given offsets.
            int[] ret = map_.GetCellCenter(xi_, yi_, ofsX, ofsY);
            return ret;
        }

        // チップの名前を取得する
        public string GetModelAndBuildingName()
        {
            // Prefers the structure building under the cell. A building whose model has flag 32768
            // shows "model name + space + building name"; otherwise only the model name is shown.
            // An empty cell gives an empty string.
            Building building = GetBuilding(true);
            string str = string.Empty;

            if (building != null)
            {
                ChipModel model = building.GetModel(true);
                if (model == null || !model.Check(32768))
                {
                    if (model != null) {
                        str += model.name_;
                    }
                }
                else
                {
                    str += model.name_ + " " + building.GetName();
                }
            }
            else if (modelObj_ != null && modelObj_.model_ != null)
            {
                str += modelObj_.model_.name_;
            }
            return str;
        }

        // 自分の下にある建物を取得する(地面系のみ対応)
        public Building GetStructBuilding()
        {
            // Looked up through the map by this cell's grid position, not stored on the chip.
            return map_.GetStructBuilding(xi_, yi_);
        }

        // チップの高さを取得する
        public int GetHeight()
        {
            // Returns the cache filled by UpdateHeight.
            return height_;
        }

        // 敷物を追加
        public void InsertUnderStack(int model, int frame, int parentXi, int parentYi, int index)
        {
            // Copies the stack into a Vector, inserts at index and rebuilds the array. Index 0
            // puts the new entry on top; an index past the current size is rejected by the Vector.
            Vector vector = new Vector();
            if (usModelObj_ != null) {
                for (int i = 0; i < usModelObj_.Length; i++) {
                    vector.AddElement(usModelObj_[i]);
                }
            }

            ModelObject modelObj = new ModelObject(model, frame, parentXi, parentYi);
            vector.InsertElementAt(modelObj, index);
            usModelObj_ = new ModelObject[vector.Size()];
            for (int i = 0; i < usModelObj_.Length; i++) {
                usModelObj_[i] = (ModelObject) vector.ElementAt(i);
            }
        }

        // 自分の上にあるものと同じかどうか
        public bool CheckEqualUnderStack(int model)
        {
            // Compares only the top entry's model id. An empty stack gives false.
            if (GetUnderStackSize() == 0)
            {
                return false;
            }
            ModelObject mobj = GetUnderStack(0);

            if (model == mobj.GetModelId())
            {
                return true;
            }
            return false;
        }

        // 敷物を追加
        public void AddUnderStack(int model, int frame, int parentXi, int parentYi)
        {
            // Appends at the end, which is the bottom of the stack since index 0 is the top.
            Vector vector = new Vector();
            if (usModelObj_ != null)
            {
                for (int i = 0; i < usModelObj_.Length; i++)
                {
                    vector.AddElement(usModelObj_[i]);
                }
            }

            ModelObject modelObj = new ModelObject(model, frame, parentXi, parentYi);
            vector.AddElement(modelObj);
            usModelObj_ = new ModelObject[vector.Size()];
            for (int i = 0; i < usModelObj_.Length; i++)
            {
                usModelObj_[i] = (ModelObject) vector.ElementAt(i);
            }
        }

        /// <summary>
        /// Removing the last entry leaves a zero-length array rather than null; GetUnderStackSize
        /// reports 0 either way.
        /// </summary>
        public void RemoveUnderStack(int index)
        {
            Vector vector = new Vector();
            if (usModelObj_ != null)
            {
                for (int i = 0; i < usModelObj_.Length; i++)
                {
                    vector.AddElement(usModelObj_[i]);
                }
            }

            vector.RemoveElementAt(index);
            usModelObj_ = new ModelObject[vector.Size()];
            for (int i = 0; i < usModelObj_.Length; i++)
            {
                usModelObj_[i] = (ModelObject) vector.ElementAt(i);
            }
        }

        public int GetUnderStackSize()
        {
            return usModelObj_ == null ? 0 : usModelObj_.Length;
        }

        public ModelObject GetUnderStack(int index)
        {
            // No bounds or null check: callers keep index below GetUnderStackSize().
            return usModelObj_[index];
        }

        public void ClearUnderStack()
        {
            usModelObj_ = null;
        }

        public ChipModel GetUnderStackTopModel()
        {
            if (usModelObj_ != null && usModelObj_.Length > 0)
            {
                return usModelObj_[0].model_;
            }
            return null;
        }

        public ModelObject GetUnderStackTop()
        {
            if (usModelObj_ != null && usModelObj_.Length > 0)
            {
                return usModelObj_[0];
            }
            return null;
        }

        /// <summary>
        /// The top under-stack model's height overrides the main model's height. An empty cell gets
        /// 0.
        /// </summary>
        public void UpdateHeight()
        {
            height_ = 0;

            if (GetModel() != null) {
                height_ = GetModel().height_;
            }
            if (GetUnderStackTopModel() != null) {
                height_ = GetUnderStackTopModel().height_;
            }
        }

        /// <summary>
        /// Shared static buffer: each GetStructurePosition call overwrites it, so callers copy the
        /// values if they need to keep them.
        /// </summary>
        private static int[] _tmpPosOffset = new int[2];

        /// <summary>
        /// Offset from this cell to its parent cell when the cell's model is the given model. For
        /// example, cell (10,7) with parent (8,6) gives (-2,-1). Otherwise it returns (0,0).
        /// </summary>
        public int[] GetStructurePosition(ChipModel model)
        {
            _tmpPosOffset[0] = _tmpPosOffset[1] = 0;

            ChipModel model2 = GetModel();
            if (model2 == model)
            {
                if (modelObj_.parentXi_ != -1)
                {
                    _tmpPosOffset[0] = modelObj_.parentXi_ - xi_;
                    _tmpPosOffset[1] = modelObj_.parentYi_ - yi_;
                }
                return _tmpPosOffset;
            }

            return _tmpPosOffset;
        }

        // 描画座標を取得する
        public int GetDrawX()
        {
            return drawX_;
        }

        // 描画座標を取得する
        public int GetDrawY()
        {
            return drawY_;
        }

        /// <summary>
        /// Decides whether this cell counts as a reachable position. The model and origin come from
        /// the building when there is one, so a multi-cell structure is measured from its
        /// building's chip.
        /// </summary>
        public bool IsVisitPos()
        {
            Building building = GetBuilding();
            ChipModel chipModel;
            if (building != null)
            {
                chipModel = building.GetModel();
            }
            else
            {
                chipModel = GetModel();
            }
            int structX = drawX_;
            int structY = drawY_;
            if (building != null)
            {
                MapChip chip = building.GetMapChip();
                structX = chip.drawX_;
                structY = chip.drawY_;
            }

            if (chipModel == null)
            {
                return false;
            }
            // Models of type 0 and models with flag 4 are accepted immediately. Any other model
            // needs flag 32768 to be checked further.
            if (chipModel.type_ == 0)
            { // 空き
                return true;
            }
            if (chipModel.Check(4))
            {
                return true;
            }

            // 重複建物の場合、人が移動できないチップだけでは判断できない...
            if (!chipModel.Check(4) && !chipModel.Check(32768))
            {
                return false;
            }
            // Each use position of the current frame is turned into pixels relative to the
            // structure origin, then hit-tested against this cell's 24-by-24 pixel rectangle.
            int frame = GetFrame();
            for (int j = 0; j < chipModel.usePos_[frame].Length; j++)
            {
                int usePosX = structX + chipModel.usePos_[frame][j][0]; // 座標*24
                int usePosY = structY + chipModel.usePos_[frame][j][1];
                if (BririlinMath.CheckHitPointRect(usePosX, usePosY, drawX_, drawY_, 24, 24))
                {
                    return true;
                }
            }

            // As a last check, the building's first visit position is hit-tested against this
            // cell.
            int[] pos = building.GetMapChip().GetVisitPos(-1);
            if (BririlinMath.CheckHitPointRect(pos[0], pos[1], drawX_, drawY_, 24, 24))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a pixel position: the structure origin plus usePos_[frame][index]. It falls back
        /// to the cell centre when there is no model, the model has type 0, or the frame or index
        /// is outside usePos_.
        /// </summary>
        public int[] GetVisitPos(int index = -1)
        {
            if (index < 0)
            {
                index = 0; // 負の値はアクセス違反
            }
            Building building = GetBuilding();
            ChipModel chipModel;
            if (building != null)
            {
                chipModel = building.GetModel();
            }
            else
            {
                chipModel = GetModel();
            }
            int structX = drawX_;
            int structY = drawY_;
            if (building != null)
            {
                MapChip chip = building.GetMapChip();
                structX = chip.drawX_;
                structY = chip.drawY_;
            }

            if (chipModel == null)
            {
                return GetCenter();
            }
            if (chipModel.type_ == 0)
            { // 空き
                return GetCenter();
            }

            int[] center = GetCenter();
            int frame = GetFrame();
            if (frame < 0 || index < 0 
            || chipModel.usePos_.Length <= frame
            || chipModel.usePos_[frame].Length <= index)
            {
                return GetCenter();
            }
            // For example, a building chip drawn at (48,24) with a use position of (30,40) gives
            // (78,64).
            center[0] = structX + chipModel.usePos_[frame][index][0]; // 座標*24
            center[1] = structY + chipModel.usePos_[frame][index][1];

            return center;
        }


        /// <summary>
        /// Returns -1 for both an empty cell and a cell without a parent link.
        /// </summary>
        public int GetParentXi()
        {
            if (modelObj_ != null)
            {
                return modelObj_.parentXi_;
            }
            return -1;
        }

        public int GetParentYi()
        {
            if (modelObj_ != null)
            {
                return modelObj_.parentYi_;
            }
            return -1;
        }

        public string GetName()
        {
            ChipModel chipModel = GetModel();
            if (chipModel == null)
            {
                return null;
            }
            return chipModel.name_;
        }

        /// <summary>
        /// Returns 0 for an empty cell instead of querying a model.
        /// </summary>
        public int GetParam(int p)
        {
            ChipModel model = GetModel();
            if (model == null)
            {
                return 0;
            }
            int param = model.GetParam(p);
            return param;
        }

        /// <summary>
        /// Returns null for an empty cell.
        /// </summary>
        public int[][] GetParameters()
        {
            ChipModel model = GetModel();
            if (model == null)
            {
                return null;
            }
            return model.GetParameters();
        }

        private static int[] _zsort_rect = new int[4];

        /// <summary>
        /// Reads element 7 of the sprite data for the given frame and layer. Layer -1 selects the
        /// layer two below the top of the model's sprite set.
        /// </summary>
        public int GetZSortDepthOffset(int frame, int layer = -1)
        {
            ChipModel model = GetModel();
            if (model == null)
            {
                return 0;
            }
            ResourceManager manager = model.GetResourceManager();
            Seb seb = manager.seb[model.seb_];
            if (layer == -1) {
                layer = seb.GetLayersNum() - 2; // BOX、影の手前
            }

            int[] zsortRect = seb.GetSprite(frame, layer);

            return zsortRect[7];
        }

        /// <summary>
        /// Shared static buffer returned by GetZKaiwaPos and overwritten on every call.
        /// </summary>
        private static int[] _kaiwa_pos = new int[2];

        // 台詞の座標を返す
        public int[] GetZKaiwaPos()
        {
            // Defaults to the cell's top-left pixel when there is no model.
            _kaiwa_pos[0] = drawX_;
            _kaiwa_pos[1] = drawY_;

            ChipModel model = GetModel();
            if (model == null)
            {
                return _kaiwa_pos;
            }
            ResourceManager manager = model.GetResourceManager();
            Seb seb = manager.seb[model.seb_];
            int layer = seb.GetLayersNum() - 1; // フキダシボックスの手前

            int[] zsortRect = seb.GetSprite(GetFrame(), layer);
            // Otherwise the result is the draw position plus elements 6 and 7 of the current
            // frame's sprite data on the last layer.
            _kaiwa_pos[0] = drawX_ + zsortRect[6];
            _kaiwa_pos[1] = drawY_ + zsortRect[7];
            return _kaiwa_pos;
        }

        // 座標の正規化
        public static readonly int[][] POS = { 
		new int[]{ 6, 6}, // POS_UP_LEFT   = 0;
		new int[]{12, 6}, // POS_UP_CENTER = 1;
		new int[]{18, 6}, // POS_UP_RIGHT  = 2;
		new int[]{ 6,12}, // POS_MIDDLE_LEFT   = 3;
		new int[]{12,12}, // POS_MIDDLE_CENTER = 4; ※ 中心
		new int[]{18,12}, // POS_MIDDLE_RIGHT  = 5;
		new int[]{ 6,18}, // POS_BOTTOM_LEFT   = 6;
		new int[]{12,18}, // POS_BOTTOM_CENTER = 7;
		new int[]{18,18}, // POS_BOTTOM_RIGHT  = 8;
	};

        /// <summary>
        /// Returns a new array each call. For example, a cell drawn at (48,24) with
        /// POS_BOTTOM_RIGHT gives (48+18, 24+18) = (66,42).
        /// </summary>
        public int[] GetCellPos(int posIndex)
        {
            int[] conves = new int[2];

            conves[0] = drawX_ + POS[posIndex][0];
            conves[1] = drawY_ + POS[posIndex][1];

            return conves;
        }

        /// <summary>
        /// Picks the POS point with the smallest squared distance to (x,y); on a tie the lower
        /// index wins because the test is strict. For example, a cell at (0,0) and point (20,5)
        /// gives POS_UP_RIGHT (distance 4²+1² = 5), ahead of POS_UP_CENTER (8²+1² = 65).
        /// </summary>
        public int GgetNearPos(int x, int y)
        {
            int min_distance = int.MaxValue;
            int nearest = POS_MIDDLE_CENTER;

            for (int i = 0; i < POS.Length; i++)
            {
                int dx = (drawX_ + POS[i][0]) - x;
                int dy = (drawY_ + POS[i][1]) - y;

                dx *= dx;
                dy *= dy;

                if ((dx + dy) < min_distance)
                {
                    min_distance = dx + dy;
                    nearest = i;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Keeps the row and moves to the left column, e.g. POS_MIDDLE_RIGHT (5) becomes
        /// POS_MIDDLE_LEFT (3). Values outside 0–8 are returned unchanged; the ConvPos methods
        /// below follow the same rule.
        /// </summary>
        public static int ConvPosLeft(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_UP_CENTER:
                case POS_UP_RIGHT:
                    ret = POS_UP_LEFT;
                    break;
                case POS_MIDDLE_LEFT:
                case POS_MIDDLE_CENTER:
                case POS_MIDDLE_RIGHT:
                    ret = POS_MIDDLE_LEFT;
                    break;
                case POS_BOTTOM_LEFT:
                case POS_BOTTOM_CENTER:
                case POS_BOTTOM_RIGHT:
                    ret = POS_BOTTOM_LEFT;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the row and moves to the right column.
        /// </summary>
        public static int ConvPosRight(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_UP_CENTER:
                case POS_UP_RIGHT:
                    ret = POS_UP_RIGHT;
                    break;
                case POS_MIDDLE_LEFT:
                case POS_MIDDLE_CENTER:
                case POS_MIDDLE_RIGHT:
                    ret = POS_MIDDLE_RIGHT;
                    break;
                case POS_BOTTOM_LEFT:
                case POS_BOTTOM_CENTER:
                case POS_BOTTOM_RIGHT:
                    ret = POS_BOTTOM_RIGHT;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the column and moves to the top row, e.g. POS_BOTTOM_CENTER (7) becomes
        /// POS_UP_CENTER (1).
        /// </summary>
        public static int ConvPosUp(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_MIDDLE_LEFT:
                case POS_BOTTOM_LEFT:
                    ret = POS_UP_LEFT;
                    break;
                case POS_UP_CENTER:
                case POS_MIDDLE_CENTER:
                case POS_BOTTOM_CENTER:
                    ret = POS_UP_CENTER;
                    break;
                case POS_UP_RIGHT:
                case POS_MIDDLE_RIGHT:
                case POS_BOTTOM_RIGHT:
                    ret = POS_UP_RIGHT;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the column and moves to the bottom row.
        /// </summary>
        public static int ConvPosBottom(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_MIDDLE_LEFT:
                case POS_BOTTOM_LEFT:
                    ret = POS_BOTTOM_LEFT;
                    break;
                case POS_UP_CENTER:
                case POS_MIDDLE_CENTER:
                case POS_BOTTOM_CENTER:
                    ret = POS_BOTTOM_CENTER;
                    break;
                case POS_UP_RIGHT:
                case POS_MIDDLE_RIGHT:
                case POS_BOTTOM_RIGHT:
                    ret = POS_BOTTOM_RIGHT;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the column and moves to the middle row.
        /// </summary>
        public static int ConvPosMiddle(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_MIDDLE_LEFT:
                case POS_BOTTOM_LEFT:
                    ret = POS_MIDDLE_LEFT;
                    break;
                case POS_UP_CENTER:
                case POS_MIDDLE_CENTER:
                case POS_BOTTOM_CENTER:
                    ret = POS_MIDDLE_CENTER;
                    break;
                case POS_UP_RIGHT:
                case POS_MIDDLE_RIGHT:
                case POS_BOTTOM_RIGHT:
                    ret = POS_MIDDLE_RIGHT;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the row and moves to the centre column.
        /// </summary>
        public static int ConvPosCenter(int pos)
        {
            int ret = pos;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_UP_CENTER:
                case POS_UP_RIGHT:
                    ret = POS_UP_CENTER;
                    break;
                case POS_MIDDLE_LEFT:
                case POS_MIDDLE_CENTER:
                case POS_MIDDLE_RIGHT:
                    ret = POS_MIDDLE_CENTER;
                    break;
                case POS_BOTTOM_LEFT:
                case POS_BOTTOM_CENTER:
                case POS_BOTTOM_RIGHT:
                    ret = POS_BOTTOM_CENTER;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// True only for the three top-row indices 0–2.
        /// </summary>
        public static bool IsPosUp(int pos)
        {
            bool ret = false;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_UP_CENTER:
                case POS_UP_RIGHT:
                    ret = true;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// True only for the left-column indices 0, 3 and 6.
        /// </summary>
        public static bool IsPosLeft(int pos)
        {
            bool ret = false;
            switch (pos)
            {
                case POS_UP_LEFT:
                case POS_MIDDLE_LEFT:
                case POS_BOTTOM_LEFT:
                    ret = true;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Uses the main model (the building's if present) and falls back to the top under-stack
        /// model only when there is none. Flag 4 decides the result.
        /// </summary>
        public bool IsWalk() {
            ChipModel model = GetModel();
            if (model == null) {
                model = GetUnderStackTopModel();
            }
            if (model != null && model.Check(4)) {
                return true;
            }
            return false;
        }
    }

    //=============================================================================
    // MapChip用
    //=============================================================================
    public class ModelObject
    {
        /// <summary>
        /// Shared with every ModelObject and filled on first Init.
        /// </summary>
        private static AppData apdat_;

        /// <summary>
        /// A cell's model plus its frame, its link to a parent cell in a multi-cell structure and
        /// its building references. MapChip uses these objects for both its main object and its
        /// under-stack.
        /// </summary>
        public ChipModel model_; // 本物or木偶
        public int frame_;       // コマ

        // 建物関連
        public int parentXi_;    // 親の建物が居る座標
        public int parentYi_;
        /// <summary>
        /// building_ drives the model, frame and flag lookups in MapChip. structBuilding_ is only
        /// saved and restored there.
        /// </summary>
        public Building building_; // 自分の場所に居る建物
        public Building structBuilding_; // 自分の場所に居る建物（主に地面構造物用）

        public ModelObject()
        {
            Init();
        }

        public ModelObject(ChipModel model)
        {
            Init();
            model_ = model;
        }

        public ModelObject(ChipModel model, int frame)
        {
            Init();
            model_ = model;
            frame_ = frame;
        }

        /// <summary>
        /// Indexes AppData's chipModels_ directly by modelId, unlike MapChip.SetModelId, which maps
        /// -1 to no model.
        /// </summary>
        public ModelObject(int modelId, int frame, int parentXi, int parentYi)
        {
            Init();
            model_ = apdat_.chipModels_[modelId];
            frame_ = frame;
            parentXi_ = parentXi;
            parentYi_ = parentYi;
        }

        /// <summary>
        /// Only parentXi_ is set to -1; parentYi_ stays 0. MapChip tests parentXi_ alone to decide
        /// whether a parent link exists.
        /// </summary>
        private void Init()
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }

            parentXi_ = -1;
        }

        /// <summary>
        /// Returns -1 when no model is attached, matching MapChip.GetModelId.
        /// </summary>
        public int GetModelId()
        {
            if (model_ != null)
            {
                return model_.id_;
            }
            return -1;
        }

    }
}
