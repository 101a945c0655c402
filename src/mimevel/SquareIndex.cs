/*
 * Maps rectangles onto a grid of cells sized _width by _height and records in the shared context
 * storage which item ids occupy which cells, so callers can find overlap candidates without
 * testing every item. get_start_index and get_end_index turn a bounds object with x, y, w and h
 * into the first and last cell coordinates, both inclusive, and every other method walks that
 * range of cells. add_object and remove_object write and clear keys of the form
 * map.squares.{i}x{j}.{id}, and get_possible_intersects reads each cell's map back. move_object
 * combines the two, and an id must be added before it can be removed or moved, since removal
 * throws for a cell that lacks it.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162
namespace mimevel {
	/// <summary>
	/// Keeps only the cell size; occupancy lives under map.squares. in the global storage, a key
	/// space every instance writes to alike.
	/// </summary>
	public class SquareIndex : global::haxe.lang.HxObject {
		
		/// <summary>
		/// Skips validation and leaves both cell sizes at 0, which the index methods divide by.
		/// </summary>
		public SquareIndex(global::haxe.lang.EmptyObject empty) {
		}
		
		public SquareIndex(int width, int height) {
			global::mimevel.SquareIndex.__hx_ctor_mimevel_SquareIndex(this, width, height);
		}
		
		/// <summary>
		/// Both sizes must be at least 1, or check_int_positive throws, which keeps the divisions
		/// in get_start_index and get_end_index away from zero.
		/// </summary>
		public static void __hx_ctor_mimevel_SquareIndex(global::mimevel.SquareIndex __hx_this, int width, int height) {
			global::mimevel.Utils.check_int_positive(((object) (width) ), default(string));
			global::mimevel.Utils.check_int_positive(((object) (height) ), default(string));
			__hx_this._width = width;
			__hx_this._height = height;
		}
		
		/// <summary>
		/// Cell extent along x, the divisor for x and for x + w.
		/// </summary>
		public int _width;
		
		/// <summary>
		/// Cell extent along y, the divisor for y and for y + h.
		/// </summary>
		public int _height;
		
		/// <summary>
		/// Collects the ids registered in every cell the bounds touch and returns each id once. Ids
		/// come from the keys of each cell's storage map and are set as fields on a dynamic object,
		/// so an item spanning several cells collapses to one entry; the keys are then parsed back
		/// to ints. Cells with no storage entry are skipped. The result lists candidates only:
		/// sharing a cell does not mean the rectangles overlap.
		/// </summary>
		public virtual global::haxe.root.Array<int> get_possible_intersects(object bounds) {
			object bl_index = this.get_start_index(((object) (bounds) ));
			object tr_index = this.get_end_index(((object) (bounds) ));
			// Used as a set: field names are ids and every value is true.
			global::haxe.lang.DynamicObject result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int x_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "x", ((int) (120) ), true)) );
				int x_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "x", ((int) (120) ), true)) ) + 1);
				// Ranges are inclusive, and the +1 makes the end cell part of the walk. If the end
				// index is below the start, no cells are visited; for example x = 10, w = 0 with
				// width 10 gives start 1 and end 0.
				while (( x_index < x_end )) {
					int i = x_index++;
					{
						int y_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "y", ((int) (121) ), true)) );
						int y_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "y", ((int) (121) ), true)) ) + 1);
						while (( y_index < y_end )) {
							int j = y_index++;
							// Cell key is i, the letter x, then j, so cell (2, 3) becomes 2x3.
							global::System.String square_key = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.root.Std.@string(i), "x"), global::haxe.root.Std.@string(j));
							// Testing for the cell's entry first means a cell that was never
							// written is not read.
							if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.squares.", square_key))) {
								int key_index = 0;
								global::haxe.root.Array<object> square_keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.squares.", square_key), false));
								while (( key_index < square_keys.length )) {
									object square_item = square_keys[key_index];
									key_index++;
									global::System.String key = global::haxe.lang.Runtime.toString(square_item);
									global::haxe.root.Reflect.setField(result, key, ((object) (true) ));
								}
							}
						}
					}
				}
			}
			global::haxe.root.Array<int> values = new global::haxe.root.Array<int>(new int[]{});
			{
				int id_index = 0;
				// Each key was set from an id's string, so parseInt turns it back into the item
				// id.
				global::haxe.root.Array<object> ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(result);
				while (( id_index < ids.length )) {
					object id_item = ids[id_index];
					id_index++;
					global::System.String id = global::haxe.lang.Runtime.toString(id_item);
					values.push(global::haxe.root.Std.parseInt(((global::System.String) (id) )).@value);
				}
			}
			return values;
		}
		
		
		/// <summary>
		/// Marks item_id in every cell the bounds cover by setting map.squares.{cell}.{id} to true.
		/// If any covered cell already holds the id, it throws with a message naming the id and the
		/// bounds (already registered). The check and the write happen cell by cell in x-then-y
		/// order, so when the throw comes, cells visited earlier already hold the id.
		/// </summary>
		public virtual void add_object(int item_id, object bounds) {
			object bl_index = this.get_start_index(((object) (bounds) ));
			object tr_index = this.get_end_index(((object) (bounds) ));
			{
				int x_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "x", ((int) (120) ), true)) );
				int x_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "x", ((int) (120) ), true)) ) + 1);
				while (( x_index < x_end )) {
					int i = x_index++;
					{
						int y_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "y", ((int) (121) ), true)) );
						int y_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "y", ((int) (121) ), true)) ) + 1);
						while (( y_index < y_end )) {
							int j = y_index++;
							global::System.String square_key = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.root.Std.@string(i), "x"), global::haxe.root.Std.@string(j));
							if (((bool) (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.squares.", square_key), "."), global::haxe.root.Std.@string(item_id)))) )) {
								throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Объект с id=", global::haxe.root.Std.@string(item_id)), " и bounds="), global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("{x: ", global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "x", ((int) (120) ), true)) ))), ", y: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "y", ((int) (121) ), true)) ))), ", w: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "w", ((int) (119) ), true)) ))), ", h: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "h", ((int) (104) ), true)) ))), "}")), " уже зарегистрирован!"), default(global::System.String)));
							}
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.squares.", square_key), "."), global::haxe.root.Std.@string(item_id)), ((object) (true) ));
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Undoes add_object over the cells the given bounds cover by setting each id key to null.
		/// The bounds must cover cells that hold the id: a cell without it throws (not registered).
		/// As in add_object, cells cleared before that point stay cleared.
		/// </summary>
		public virtual void remove_object(int item_id, object bounds) {
			object bl_index = this.get_start_index(((object) (bounds) ));
			object tr_index = this.get_end_index(((object) (bounds) ));
			{
				int x_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "x", ((int) (120) ), true)) );
				int x_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "x", ((int) (120) ), true)) ) + 1);
				while (( x_index < x_end )) {
					int i = x_index++;
					{
						int y_index = ((int) (global::haxe.lang.Runtime.getField_f(bl_index, "y", ((int) (121) ), true)) );
						int y_end = (((int) (global::haxe.lang.Runtime.getField_f(tr_index, "y", ((int) (121) ), true)) ) + 1);
						while (( y_index < y_end )) {
							int j = y_index++;
							global::System.String square_key = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.root.Std.@string(i), "x"), global::haxe.root.Std.@string(j));
							if (( !((bool) (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.squares.", square_key), "."), global::haxe.root.Std.@string(item_id)))) ) )) {
								throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Объект с id=", global::haxe.root.Std.@string(item_id)), " и bounds="), global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("{x: ", global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "x", ((int) (120) ), true)) ))), ", y: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "y", ((int) (121) ), true)) ))), ", w: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "w", ((int) (119) ), true)) ))), ", h: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(bounds, "h", ((int) (104) ), true)) ))), "}")), " не зарегистрирован!"), default(global::System.String)));
							}
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.squares.", square_key), "."), global::haxe.root.Std.@string(item_id)), default(object));
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Formats bounds as {x: 1, y: 2, w: 3, h: 4}, each value read as an int, which is the same
		/// layout add_object and remove_object build inline for their errors.
		/// </summary>
		public string rectToString(object rect) {
			return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("{x: ", global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(rect, "x", ((int) (120) ), true)) ))), ", y: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(rect, "y", ((int) (121) ), true)) ))), ", w: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(rect, "w", ((int) (119) ), true)) ))), ", h: "), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(rect, "h", ((int) (104) ), true)) ))), "}");
		}
		
		
		/// <summary>
		/// Returns without touching storage when the old and new bounds map to the same first and
		/// last cells, since the stored entries would be identical. The end indexes are computed
		/// only when the start indexes already match. Otherwise it removes under the old bounds,
		/// then adds under the new ones. The order matters: adding first would find the id still in
		/// any cell shared by both ranges, and add_object would throw. Example with width 10: x =
		/// 12, w = 5 and x = 15, w = 5 both cover cells 1 to 1, so nothing changes.
		/// </summary>
		public virtual void move_object(int item_id, object old_bounds, object new_bounds) {
			object old_bl_index = this.get_start_index(((object) (old_bounds) ));
			object new_bl_index = this.get_start_index(((object) (new_bounds) ));
			if (( ( ((int) (global::haxe.lang.Runtime.getField_f(old_bl_index, "x", ((int) (120) ), true)) ) == ((int) (global::haxe.lang.Runtime.getField_f(new_bl_index, "x", ((int) (120) ), true)) ) ) && ( ((int) (global::haxe.lang.Runtime.getField_f(old_bl_index, "y", ((int) (121) ), true)) ) == ((int) (global::haxe.lang.Runtime.getField_f(new_bl_index, "y", ((int) (121) ), true)) ) ) )) {
				object old_tr_index = this.get_end_index(((object) (old_bounds) ));
				object new_tr_index = this.get_end_index(((object) (new_bounds) ));
				if (( ( ((int) (global::haxe.lang.Runtime.getField_f(old_tr_index, "x", ((int) (120) ), true)) ) == ((int) (global::haxe.lang.Runtime.getField_f(new_tr_index, "x", ((int) (120) ), true)) ) ) && ( ((int) (global::haxe.lang.Runtime.getField_f(old_tr_index, "y", ((int) (121) ), true)) ) == ((int) (global::haxe.lang.Runtime.getField_f(new_tr_index, "y", ((int) (121) ), true)) ) ) )) {
					return;
				}
			}
			this.remove_object(((int) (item_id) ), ((object) (old_bounds) ));
			this.add_object(((int) (item_id) ), ((object) (new_bounds) ));
		}
		
		
		/// <summary>
		/// Floor division gives the cell holding the lower corner: with width 10, x = 25 gives 2,
		/// and x = -5 gives -1 because floor rounds toward negative infinity. The returned object
		/// holds the two values, which callers read back as x and y.
		/// </summary>
		public virtual object get_start_index(object bounds) {
			int row = ((int) (global::System.Math.Floor(( ((double) (((double) (((int) (global::haxe.lang.Runtime.getField_f(bounds, "x", ((int) (120) ), true)) ))) )) / ((double) (((double) (this._width) ))) ))) );
			int column = ((int) (global::System.Math.Floor(( ((double) (((double) (((int) (global::haxe.lang.Runtime.getField_f(bounds, "y", ((int) (121) ), true)) ))) )) / ((double) (((double) (this._height) ))) ))) );
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{120, 121}, new double[]{row, column});
		}
		
		
		/// <summary>
		/// Finds the last cell touched, inclusive, as the ceiling of the far edge over the cell
		/// size, minus one, so an edge landing exactly on a boundary does not spill into the next
		/// cell. With width 10, x = 0, w = 10 gives ceil(1) - 1 = 0, a single cell; x = 5, w = 20
		/// gives ceil(2.5) - 1 = 2, so cells 0 to 2.
		/// </summary>
		public virtual object get_end_index(object bounds) {
			int row = (((int) (global::System.Math.Ceiling(( ((double) (((double) (( ((int) (global::haxe.lang.Runtime.getField_f(bounds, "x", ((int) (120) ), true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(bounds, "w", ((int) (119) ), true)) ) ))) )) / ((double) (((double) (this._width) ))) ))) ) - 1);
			int column = (((int) (global::System.Math.Ceiling(( ((double) (((double) (( ((int) (global::haxe.lang.Runtime.getField_f(bounds, "y", ((int) (121) ), true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(bounds, "h", ((int) (104) ), true)) ) ))) )) / ((double) (((double) (this._height) ))) ))) ) - 1);
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{120, 121}, new double[]{row, column});
		}
		
		
		/// <summary>
		/// Dynamic numeric writes to _height or _width truncate the value to int and return the
		/// value as passed; other names go to the base class.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties) {
			switch (hash) {
				case 1891834246:
				{
					this._height = ((int) (@value) );
					return @value;
				}
				
				
				case 1179254087:
				{
					this._width = ((int) (@value) );
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Handles the same two fields as the numeric setter, converting with Runtime.toInt, and
		/// returns the value as passed, not the converted one.
		/// </summary>
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties) {
			switch (hash) {
				case 1891834246:
				{
					this._height = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 1179254087:
				{
					this._width = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic reads: method names return closures bound to this instance, the two size fields
		/// return their values, and anything else is resolved by the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 112037957:
				{
					return new global::haxe.lang.Closure(this, "get_end_index", 112037957);
				}
				
				
				case 1043301324:
				{
					return new global::haxe.lang.Closure(this, "get_start_index", 1043301324);
				}
				
				
				case 249667949:
				{
					return new global::haxe.lang.Closure(this, "move_object", 249667949);
				}
				
				
				case 592420336:
				{
					return new global::haxe.lang.Closure(this, "rectToString", 592420336);
				}
				
				
				case 253740186:
				{
					return new global::haxe.lang.Closure(this, "remove_object", 253740186);
				}
				
				
				case 502240349:
				{
					return new global::haxe.lang.Closure(this, "add_object", 502240349);
				}
				
				
				case 994842521:
				{
					return new global::haxe.lang.Closure(this, "get_possible_intersects", 994842521);
				}
				
				
				case 1891834246:
				{
					return this._height;
				}
				
				
				case 1179254087:
				{
					return this._width;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Numeric reads of the two size fields return them widened to double.
		/// </summary>
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			switch (hash) {
				case 1891834246:
				{
					return ((double) (this._height) );
				}
				
				
				case 1179254087:
				{
					return ((double) (this._width) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dispatches dynamic calls by name, taking arguments by position from dynargs. The void
		/// methods break out of the switch and return null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 112037957:
				{
					return this.get_end_index(((object) (dynargs[0]) ));
				}
				
				
				case 1043301324:
				{
					return this.get_start_index(((object) (dynargs[0]) ));
				}
				
				
				case 249667949:
				{
					this.move_object(global::haxe.lang.Runtime.toInt(dynargs[0]), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
					break;
				}
				
				
				case 592420336:
				{
					return this.rectToString(((object) (dynargs[0]) ));
				}
				
				
				case 253740186:
				{
					this.remove_object(global::haxe.lang.Runtime.toInt(dynargs[0]), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 502240349:
				{
					this.add_object(global::haxe.lang.Runtime.toInt(dynargs[0]), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 994842521:
				{
					return this.get_possible_intersects(((object) (dynargs[0]) ));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
		/// <summary>
		/// Reports the two instance fields ahead of the ones the base class adds.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			baseArr.push("_height");
			baseArr.push("_width");
			base.__hx_getFields(baseArr);
		}
		
	}
}
