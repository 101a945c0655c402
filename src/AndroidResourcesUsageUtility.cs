/*
 * Reports storage and memory figures on Android by calling static methods of two Java utility
 * classes through AndroidJavaObjectWrapper. Every query has the same shape: one static call by
 * class and method name, and any exception is logged under "PLUGIN". On failure the number queries
 * return 0 and the flag queries return false, so callers cannot tell a failed call from a real
 * zero or a real false. Units are whatever the Java side returns, since nothing here converts
 * them.
 */
using UnityEngine;



using GarsaTia;



public class AndroidResourcesUsageUtility : BaseResourceUsageUtility

{

	public AndroidResourcesUsageUtility()

	{

	}



	/// <summary>
	/// Always true on this platform.
	/// </summary>
	public override bool ShouldUse

	{

		get

		{

			return true;

		}

	}



	public override long GetTotalStorageSpace()

	{

		try

		{

			// The class and method names are matched by string at run time, so a typo shows up
			// only as a logged exception and a result of 0.
			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.storage.StorageUsageUtil", "getTotalSpace");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	public override long GetFreeStorageSpace()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.storage.StorageUsageUtil", "getFreeSpace");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	/// <summary>
	/// On failure this returns false, so storage is treated as unavailable.
	/// </summary>
	public override bool IsStorageAvailable()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<bool>("com.dorralin.dw.utils.storage.StorageUsageUtil", "isStorageAvailable");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return false;

	}



	public override long GetAvailableMemory()

	{

		try

		{

			// The memory class uses capitalised method names, while the storage class uses
			// lower-case first letters; each string must match the Java side exactly.
			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetAvailableMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	public override long GetPssMemory()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetPssMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	public override long GetMemoryThreshold()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetMemoryThreshold");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	/// <summary>
	/// On failure this returns false, so a broken call reads as "not low on memory".
	/// </summary>
	public override bool IsLowMemory()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<bool>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "IsLowMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return false;

	}



	public override long GetRuntimeTotalMemory()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetRuntimeTotalMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	public override long GetRuntimeFreeMemory()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetRuntimeFreeMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



	/// <summary>
	/// The member name GetRuntimMaxMemory is fixed by the overridden base member, while the Java
	/// method it calls is GetRuntimeMaxMemory; these two names differ and are matched separately.
	/// </summary>
	public override long GetRuntimMaxMemory()

	{

		try

		{

			return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetRuntimeMaxMemory");

		}

		catch (System.Exception ex)

		{

			DebugLogs.D.LogException("PLUGIN", ex);

		}



		return 0;

	}



    public override double GetHeapAllocatedSize()

    {

        try

        {

            // The value comes back as a long and is widened to double, so the result is always a
            // whole number.
            return AndroidJavaObjectWrapper.CallStatic<long>("com.dorralin.dw.utils.memory.MemoryUsageUtil", "GetHeapAllocatedSize");

        }

        catch (System.Exception ex)

        {

            DebugLogs.D.LogException("PLUGIN", ex);

        }



        return 0;

    }

}
