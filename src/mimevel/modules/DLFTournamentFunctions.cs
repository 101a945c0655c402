/*
 * Holds small function objects that sort, filter, map and sum values: reward records by
 * required_count, integer lists, and typed entries. Each one reads its arguments the same way.
 * When the dynamic slot holds Runtime.undefined, the value was passed in the numeric slot instead,
 * so both slots are checked before use. Comparators return an integer difference as a double,
 * predicates return a boxed bool, and the mapper and sum steps return doubles. Two predicates keep
 * state in constructor fields: one holds a one-element array box read on every call, the other a
 * single reward object.
 */
namespace mimevel.modules {
  using System;
  using Thread = System.Threading.Thread;
  using StringBuilder = System.Text.StringBuilder;
  using haxe.lang;
  
  /// <summary>
  /// Two-argument comparator over records with a required_count field. The first argument becomes b
  /// and the second a, so the result is first.required_count minus second.required_count, an
  /// ascending order: first 10 and second 30 give -20, so the first sorts ahead.
  /// </summary>
  public class DLFTournament_setTournamentRewards_221__Fun : haxe.lang.Function {
    public DLFTournament_setTournamentRewards_221__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_setTournamentRewards_221__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        // A Runtime.undefined dynamic value means the argument travelled as a number in the float
        // slot, so the float is boxed and used instead.
        object a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float2) ) : __fn_dyn2);
        object b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float1) ) : __fn_dyn1);
        // Both counts are cast to int before subtracting, so fractional counts are truncated
        // before the comparison.
        return ((double) ((int) ((int) (haxe.lang.Runtime.getField_f(b, @"required_count", ((int) 82243247 ), true)) - (int) (haxe.lang.Runtime.getField_f(a, @"required_count", ((int) 82243247 ), true))) ) );
      }
    }
    
  }
  
  
  public class DLFTournament_setTournamentRewards_227__Fun : haxe.lang.Function {
    /// <summary>
    /// Predicate that tests whether an integer equals the id of the last entry in
    /// filteredRewards[0].
    /// </summary>
    public DLFTournament_setTournamentRewards_227__Fun(haxe.root.Array<object>[] filteredRewards) : base(1, 0) {
      this.filteredRewards = filteredRewards;
    }
    
    
    /// <summary>
    /// One-element array used as a shared box: code holding the same array can replace element 0
    /// after this object is built, and each call reads whatever list is there at that moment,
    /// indexing its length - 1 entry.
    /// </summary>
    public  haxe.root.Array<object>[] filteredRewards;
    
    public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
      {
        int a = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return (a == ((int) (haxe.lang.Runtime.getField_f(this.filteredRewards[0][((int) (this.filteredRewards[0].length - 1) )], @"id", ((int) 23515 ), true)) ));
      }
    }
    
  }
  
  
  public class DLFTournament_setTournamentRewards_257__Fun : haxe.lang.Function {
    /// <summary>
    /// Predicate matching an integer against the id of the reward held in filteredReward, read
    /// again on every call.
    /// </summary>
    public DLFTournament_setTournamentRewards_257__Fun(object filteredReward) : base(1, 0) {
      this.filteredReward = filteredReward;
    }
    
    
    public  object filteredReward;
    
    public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
      {
        int a = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return (a == ((int) (haxe.lang.Runtime.getField_f(this.filteredReward, @"id", ((int) 23515 ), true)) ));
      }
    }
    
  }
  
  
  /// <summary>
  /// Same ascending required_count comparator as the reward sorter above: first 5 and second 2 give
  /// 3, so the first sorts after the second.
  /// </summary>
  public class DLFTournament_setRatingReward_309__Fun : haxe.lang.Function {
    public DLFTournament_setRatingReward_309__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_setRatingReward_309__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        object a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float2) ) : __fn_dyn2);
        object b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float1) ) : __fn_dyn1);
        return ((double) ((int) ((int) (haxe.lang.Runtime.getField_f(b, @"required_count", ((int) 82243247 ), true)) - (int) (haxe.lang.Runtime.getField_f(a, @"required_count", ((int) 82243247 ), true))) ) );
      }
    }
    
  }
  
  
  public class DLFTournament_set_battle_points_344__Fun : haxe.lang.Function {
    /// <summary>
    /// Maps a record to a battle point amount, scaled by the value boxed in
    /// awarded_battle_points[0].
    /// </summary>
    public DLFTournament_set_battle_points_344__Fun(int[] awarded_battle_points) : base(1, 1) {
      this.awarded_battle_points = awarded_battle_points;
    }
    
    
    public  int[] awarded_battle_points;
    
    public override   double __hx_invoke1_f(double __fn_float1, object __fn_dyn1) {
      {
        object a = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float1) ) : __fn_dyn1);
        // With battle_points present, the product is cast to int, which truncates toward zero:
        // 1.25 times 10 gives 12.5 and returns 12. Without it, the awarded value is returned
        // unscaled.
        if (haxe.lang.Null<object>.ofDynamic<double>(haxe.lang.Runtime.getField(a, @"battle_points", ((int) 405009802 ), true)).hasValue) {
          return ((double) ((int) ((double) (global::haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(a, @"battle_points", ((int) 405009802 ), true))) * this.awarded_battle_points[0]) ) );
        }
        
        return ((double) this.awarded_battle_points[0] );
      }
    }
    
  }
  
  
  public class DLFTournament_check_reset_winning_streak_count_371__Fun : haxe.lang.Function {
    public DLFTournament_check_reset_winning_streak_count_371__Fun() : base(1, 0) {
    }
    
    
    public static DLFTournament_check_reset_winning_streak_count_371__Fun __hx_current;
    
    public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
      {
        // True only when the record's type, read as a string, is exactly WIN_STREAK; the
        // comparison is ordinal and case-sensitive.
        object a = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float1) ) : __fn_dyn1);
        return string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(a, @"type", ((int) 1292432058 ), true)), @"WIN_STREAK");
      }
    }
    
  }
  
  
  /// <summary>
  /// Comparator over plain integers that returns second minus first, a descending order: first 5
  /// and second 9 give 4, so 9 sorts ahead of 5.
  /// </summary>
  public class DLFTournament_calculate_fake_dragon_team_power_519__Fun : haxe.lang.Function {
    public DLFTournament_calculate_fake_dragon_team_power_519__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_calculate_fake_dragon_team_power_519__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        int a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float2) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn2)) ));
        int b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return ((double) ((int) (a - b) ) );
      }
    }
    
  }
  
  
  /// <summary>
  /// Adds two integers and returns the sum as a double, usable as a fold step; the int addition
  /// runs unchecked, so it wraps on overflow instead of throwing.
  /// </summary>
  public class DLFTournament_calculate_fake_dragon_team_power_520__Fun : haxe.lang.Function {
    public DLFTournament_calculate_fake_dragon_team_power_520__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_calculate_fake_dragon_team_power_520__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        int a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float2) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn2)) ));
        int b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return ((double) ((int) (b + a) ) );
      }
    }
    
  }
  
  
  /// <summary>
  /// Descending integer comparator with the same arithmetic as the one above: first 7 and second 3
  /// give -4, keeping 7 ahead.
  /// </summary>
  public class DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun : haxe.lang.Function {
    public DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        int a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float2) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn2)) ));
        int b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return ((double) ((int) (a - b) ) );
      }
    }
    
  }
  
  
  /// <summary>
  /// Integer sum step with the same arithmetic as the earlier sum: 4 and 6 give 10.
  /// </summary>
  public class DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun : haxe.lang.Function {
    public DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun() : base(2, 1) {
    }
    
    
    public static DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun __hx_current;
    
    public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
      {
        int a = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float2) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn2)) ));
        int b = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (((int) (__fn_float1) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
        return ((double) ((int) (b + a) ) );
      }
    }
    
  }
  
  
}
