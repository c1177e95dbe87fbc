using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LANNOLIX.Letterboxing {
	public class SwallowNativeAPI : MonoBehaviour {

		public bool doOverrideEdges = false;
		public int overrideTop = 100;
		public int overrideBottom = 100;
		public int overrideRight = 0;
		public int overrideLeft = 0;		

		/// <summary>
		/// This attribute keeps values that were serialized under the misspelled field name.
		/// </summary>
		[FormerlySerializedAs("doUseDeesiredAspectRatio")]
		[SerializeField]
		private bool doUseDesiredAspectRatio = true;
		/// <summary>
		/// The ratio is width over height, so 8:16 gives 0.5.
		/// </summary>
		public Vector2 desiredAspectRatio = new Vector2(8f, 16f);

		public interface NativeAPI {
			
			void GetCarrierName (out string carrierName);
			void RequestSafeScreenArea(out int top, out int bottom, out int left, out int right);
			void RequestSafeScreenArea(out int top, out int bottom, out int left, out int right, out RequestSafeScreenAreaResult error);
			
			void Toast(string message);

			void CreateKey(string key);
			bool HasKey(string key);
			void SaveKey(string key, string value);
			string LoadKey(string key);
			void DeleteKey(string key);
		}

		private class DesktopAPI : NativeAPI {

			private SwallowNativeAPI controller;

			public DesktopAPI(SwallowNativeAPI controller) {
				this.controller = controller;
			}

			public void GetCarrierName (out string carrierName) {
				carrierName = "None";
			}

			public void RequestSafeScreenArea(out int top, out int bottom, out int left, out int right) {
				RequestSafeScreenAreaResult error;
				RequestSafeScreenArea(out top, out bottom, out left, out right, out error);
			}

			public void RequestSafeScreenArea(out int top, out int bottom, out int left, out int right, out RequestSafeScreenAreaResult error) {
				error = RequestSafeScreenAreaResult.Success;
				Rect safeArea = Screen.safeArea;
				top = (int)safeArea.yMin;
				bottom = (int)safeArea.yMax;
				left = (int)safeArea.xMin;
				right = (int)safeArea.xMax;
				int ScreenHeight = Screen.height;
				int ScreenWidth = Screen.width;
				int SafeAreaWidth = ScreenWidth - left - (ScreenWidth - right);
				int SafeAreaHeight = ScreenHeight - top - (ScreenHeight - bottom);
				float desiredAspectRatio = controller.desiredAspectRatio.x / controller.desiredAspectRatio.y;
				float safeAspectRatio = (float)SafeAreaWidth / (float)SafeAreaHeight;


				// Only height is trimmed, and only a safe area taller than the ratio. Example: a
				// 1080 wide safe area at 8:16 (0.5) wants 1080 / 0.5 = 2160 rows; a 2180 high safe
				// area leaves 20 spare, so top gains 10 and bottom loses 10. This compares floats
				// exactly, so almost any mismatch trims.
				if (controller.doUseDesiredAspectRatio && (safeAspectRatio != desiredAspectRatio)) {
					Debug.Log(safeAspectRatio + " vs " + desiredAspectRatio);
					float desiredHeight = SafeAreaWidth / desiredAspectRatio;
					float ExtraVerticalSpace = Math.Max(0f, SafeAreaHeight - desiredHeight);
					top += (int)(ExtraVerticalSpace / 2f);
					bottom -= (int)(ExtraVerticalSpace / 2f);
				}
			}
			public void Toast(string message) {
				Debug.Log("Toast Not Implemented in Desktop. " +
				          " Message was " + message );
			}

			public void CreateKey(string key) {
				//Do nothing 
			}

			public bool HasKey(string key) {
				Debug.Log("HAS KEY: " + key + ", " + Application.productName);
	            try {
		            // A key whose stored value is empty counts as absent.
		            return !string.IsNullOrEmpty(GetKey(key, Application.productName));
	            } catch(Exception e) {
		            Debug.LogException(e);
	            }
	            return false;
            }

			public void SaveKey(string key, string value) {
	            try {
		            // HasKey decides whether to insert or update, because the native store has
		            // separate calls for a new entry and an existing one.
		            if(!HasKey(key)) {
			            Debug.Log("INSERT KEY: " + key + ", " + Application.productName);
			            DesktopAPI.InsertKey(key, Application.productName, value);
		            } else {
			            Debug.Log("UPDATED KEY: " + key + ", " + Application.productName);
			            DesktopAPI.UpdateKey(key, Application.productName, value);
		            }
	            } catch(Exception e) {
		            Debug.LogException(e);
	            }
            }

	        public string LoadKey(string key) {
		        Debug.Log("LOAD: " + key + ", " + Application.productName);
	            try {
		            return DesktopAPI.GetKey(key, Application.productName);
	            } catch(Exception e) {
		            Debug.LogException(e);
	            }
	            return string.Empty;
            }

	        public void DeleteKey(string key) {
	            try {
		            Debug.Log("DELETE: " + Application.productName);
		            // Deleting writes an empty value under the key. Because of that, HasKey
		            // returns false for the key afterwards.
		            if (!HasKey(key)) {
			            Debug.Log("INSERT KEY: " + key + ", " + Application.productName + ", EMPTY");
			            DesktopAPI.InsertKey(key, Application.productName, string.Empty);
		            } else {
			            Debug.Log("UPDATED KEY: " + key + ", " + Application.productName + ", EMPTY");
			            DesktopAPI.UpdateKey(key, Application.productName, string.Empty);
		            }
	            } catch(Exception e) {
		            Debug.LogException(e);
	            }
            }



			#region Dll Stuff
			
			/// <summary>
			/// Every entry is stored under Application.productName as its service.
			/// </summary>
			[DllImport ("KeyChainAccess")]
			static extern void InsertKey(string key, string service, string data);
			
			[DllImport ("KeyChainAccess")]
			static extern void UpdateKey(string key, string service, string data);
			
			[DllImport ("KeyChainAccess")]
			static extern void RemoveKey(string key, string service);

			[DllImport ("KeyChainAccess")]
			static extern string GetKey(string key, string service);

			#endregion
		}

		/// <summary>
		/// Failure results still come with usable edges, because callers fill them from
		/// Screen.safeArea.
		/// </summary>
		public enum RequestSafeScreenAreaResult {
			Success,
			Fail_No_Bridge,
			Fail_No_MethodInActivity,
			Fail_In_Editor,
			Fail_Old_Unity_Version
		}
		
		private class AndroidAPI : NativeAPI {
			
			private SwallowNativeAPI controller;

			private string _cachedCarrierName;
			/// <summary>
			/// 180000 ms equals 3 minutes.
			/// </summary>
			private readonly long _carrierPollingInterval = 180000L; //Poll every 3 mins
			private System.Diagnostics.Stopwatch _carrierNameStopwatch = new System.Diagnostics.Stopwatch();

			public AndroidAPI(SwallowNativeAPI controller) {
				this.controller = controller;
				_carrierNameStopwatch.Reset();
				_carrierNameStopwatch.Start();
			}

			/// <summary>
			/// The Java class is looked up and a new Impl is built on every call, so no activity
			/// reference is kept between calls.
			/// </summary>
			private NativeAPI GetActivity() {
				AndroidJavaClass activityClass = new AndroidJavaClass("com.daldedor.plugins.activity.MainActivityContainer");
				AndroidJavaObject foundActivity = activityClass.CallStatic<AndroidJavaObject>("getActivity");
				Debug.Log("Obtained Activity  "+foundActivity);
				return new Impl() { activity = foundActivity, controller = controller };
			}
			
			public void GetCarrierName (out string carrierName) {
				// The carrier name is fetched on first use and then at most once per polling
				// interval. A null or empty answer is stored as "Not Available", so the cache is
				// never left null after a fetch.
				if (_cachedCarrierName == null || _carrierNameStopwatch.ElapsedMilliseconds >= _carrierPollingInterval)
				{
					GetActivity().GetCarrierName(out _cachedCarrierName);
					if(string.IsNullOrEmpty(_cachedCarrierName))
						_cachedCarrierName = "Not Available";
					
					_carrierNameStopwatch.Stop();
					_carrierNameStopwatch.Reset();
					// Restart zeroes the stopwatch and starts it again, so the next poll comes a
					// full interval after this fetch.
					_carrierNameStopwatch.Restart();
				}

				carrierName = _cachedCarrierName;
			}
			
			public void RequestSafeScreenArea (out int top, out int bottom, out int left, out int right) {
				RequestSafeScreenAreaResult error;
				this.RequestSafeScreenArea(out top, out bottom, out left, out right, out error);
			}

			public void RequestSafeScreenArea (out int top, out int bottom, out int left, out int right, out RequestSafeScreenAreaResult error) {
				top = (int)(Screen.safeArea.yMin);
				bottom = (int)(Screen.safeArea.yMax);
				left = (int)(Screen.safeArea.xMin);
				right = (int)(Screen.safeArea.xMax);


				error = SwallowNativeAPI.RequestSafeScreenAreaResult.Success;
				// This overwrites the Screen.safeArea values set above. Those values still matter
				// because every out parameter must be assigned before the call.
				GetActivity().RequestSafeScreenArea(out top, out bottom, out left, out right, out error);
				if (error != SwallowNativeAPI.RequestSafeScreenAreaResult.Success) {
					Debug.LogError("RequestSafeScreenArea() error " + error);
				}

				// The edges from the activity are scaled by the current screen size over
				// ResolutionSettings.originalHeight/Width. Example: 1440 high now and 2880
				// originally gives 0.5, so a top of 100 becomes 50. Fallback edges come from
				// Screen.safeArea, already in current pixels, and are not scaled. This must run
				// before the aspect trim, which works in current screen pixels.
				bool fromActivity = error == SwallowNativeAPI.RequestSafeScreenAreaResult.Success;
				float screenHeightMag = fromActivity ? (float)Screen.height / (float)ResolutionSettings.originalHeight : 1f;
				float screenWidthMag = fromActivity ? (float)Screen.width / (float)ResolutionSettings.originalWidth : 1f;

				top = (int)(top * screenHeightMag);
				bottom = (int)(bottom * screenHeightMag);
				left = (int)(left * screenWidthMag);
				right = (int)(right * screenWidthMag);

				if ((controller.doUseDesiredAspectRatio)) {
					
					int ScreenHeight = Screen.height;
					int ScreenWidth = Screen.width;
					int SafeAreaWidth = ScreenWidth - left - (ScreenWidth - right);
					int SafeAreaHeight = ScreenHeight - top - (ScreenHeight - bottom);
					float desiredAspectRatio = controller.desiredAspectRatio.x / controller.desiredAspectRatio.y;
					float safeAspectRatio = (float)SafeAreaWidth / (float)SafeAreaHeight;

					// A 0.01 tolerance keeps rounding noise from the int casts above from trimming
					// a safe area that already matches the ratio.
					if (Math.Abs(safeAspectRatio - desiredAspectRatio) > 0.01f) {
						Debug.Log(safeAspectRatio + " vs " + desiredAspectRatio);
						float desiredHeight = SafeAreaWidth / desiredAspectRatio;
						float ExtraVerticalSpace = Math.Max(0f, SafeAreaHeight - desiredHeight);
						top += (int)(ExtraVerticalSpace / 2f);
						bottom -= (int)(ExtraVerticalSpace / 2f);
					}
				}
			}
			
			public void Toast(string message) {
				Debug.Log("Toast : " + message);
				GetActivity().Toast(message);
			}
			
			public string ToString() {
				return (GetActivity().ToString());
			}

			public void CreateKey(string key) {
				GetActivity().CreateKey(key);
			}

			public bool HasKey(string key) {
				return (GetActivity().HasKey(key));
			}

			public void SaveKey(string key, string value) {
				GetActivity().SaveKey(key, value);
			}

			public string LoadKey(string key) {
				return GetActivity().LoadKey(key);
			}

			public void DeleteKey(string key) {
				GetActivity().DeleteKey(key);
			}
			
			private struct Impl : NativeAPI {
				internal AndroidJavaObject activity;
				internal SwallowNativeAPI controller;
				
				public void GetCarrierName (out string carrierName) {
					if (Application.isEditor) {
						carrierName = "None";
						return;
					} 
					
					if (this.activity != null) {
						string ret = "";
						try {
							ret = this.activity.Call<string>("getNetworkOperatorName");
						}
						catch (Exception) {
							ret = "MethodNotAvailable";
						}
						carrierName = ret;
					} else {
						carrierName = "NoAndroidActivity";
					}
				}

				public void Toast(string message) {
					if (this.activity != null) {
						this.activity.Call("showToast", message);
					} else {
						Debug.Log("Could not create an api bridge.");
						Debug.Log("Toast was " + message );
					}
				}

				/// <summary>
				/// This overload only logs why the request failed. The edges it returns are the
				/// same as those from the overload that reports the error.
				/// </summary>
				public void RequestSafeScreenArea (out int top, out int bottom, out int left, out int right) {
					RequestSafeScreenAreaResult error;
					this.RequestSafeScreenArea(out top, out bottom, out left, out right, out error);
					switch (error) {
						case RequestSafeScreenAreaResult.Success:
							break;
						case RequestSafeScreenAreaResult.Fail_No_Bridge:
							Debug.Log("Could Not Create An API Bridge.");
							break;
						case RequestSafeScreenAreaResult.Fail_No_MethodInActivity:
							Debug.Log("Could Not Find A Method requestSafeScreenArea");
							break;
						case RequestSafeScreenAreaResult.Fail_In_Editor:
							Debug.Log("Cannot Call An Android Method in Editor.");
							break;
						case RequestSafeScreenAreaResult.Fail_Old_Unity_Version:
							Debug.Log("Falling Back To Old Unity Version Handling.");
							break;
						default:
							break;
					}
				}

				public void RequestSafeScreenArea (out int top, out int bottom, out int left, out int right, out RequestSafeScreenAreaResult error) {

					// These defaults make sure every out value is set on each return path,
					// including the failure paths below.
					top = (int)Screen.safeArea.yMin;
					bottom = (int)Screen.safeArea.yMax;
					left = (int)Screen.safeArea.xMin;
					right = (int)Screen.safeArea.xMax;
					error = SwallowNativeAPI.RequestSafeScreenAreaResult.Success;

					if (Application.isEditor) {
						Debug.Log("RequestSafeScreenArea() not supported in editor on Android.");

						// Override values are insets from each edge, while the results are
						// coordinates. Example: overrideBottom 100 on a 1920 high screen gives
						// bottom = 1820.
						if (controller.doOverrideEdges == true) {
							top = controller.overrideTop;
							bottom = Screen.height - controller.overrideBottom;
							left = controller.overrideLeft;
							right = Screen.width - controller.overrideRight;
						}

						error = SwallowNativeAPI.RequestSafeScreenAreaResult.Fail_In_Editor;
						return;
					}

					if (this.activity != null) {
						AndroidJavaObject data = null;
						try {
							data = this.activity.Call<AndroidJavaObject>("requestSafeScreenArea");
						}
						catch (AndroidJavaException) {
						}
						if (data != null) {
							top = data.Get<int>("top");
							bottom = data.Get<int>("bottom");
							left = data.Get<int>("left");
							right = data.Get<int>("right");
						} else {
							// A missing method or a null result from the activity is reported as
							// the method being missing, and the Screen.safeArea defaults are kept.
							error = SwallowNativeAPI.RequestSafeScreenAreaResult.Fail_No_MethodInActivity;
						}
					} else {
						Debug.Log("Could not create an api bridge");
						top = (int)Screen.safeArea.yMin;
						bottom = (int)Screen.safeArea.yMax;
						left = (int)Screen.safeArea.xMin;
						right = (int)Screen.safeArea.xMax;
						error = SwallowNativeAPI.RequestSafeScreenAreaResult.Fail_No_Bridge;
					}
				}
				
				public string ToString() {
					string result;

					if (this.activity != null) {
						result = this.activity.Call<string>("toString");
					} else {
						result = "Placeholder API";
					}
					return result;
				}

				public void CreateKey(string key) {
					if (this.activity != null) {
						this.activity.Call("createNewKeys", key);
					}
				}

				public bool HasKey(string key) {
					// With no activity, every key reads as absent.
					return (this.activity != null) ? this.activity.Call<bool>("hasKey", key) : false;
				}

				public void SaveKey(string key, string value) {
					// The key is created before saving, so saveKey always gets a key that was
					// passed through createNewKeys first.
					CreateKey (key);
					if (this.activity != null) {
						this.activity.Call("saveKey", key, value);
					}
				}

				public string LoadKey(string key) {
					// This returns an empty string when there is no activity or the key is absent,
					// so callers never get null from this path.
					return (HasKey (key) && this.activity != null) ? this.activity.Call<string>("loadKey", key) : string.Empty;
				}

				public void DeleteKey(string key) {
					if (this.activity != null) {
						this.activity.Call("deleteKey", key);
					}
				}
			}
		}
		
		public SwallowNativeAPI.NativeAPI api { get; private set; }

		private static SwallowNativeAPI instance;
		/// <summary>
		/// This creates a host object on first access when no instance exists. Awake then registers
		/// that new component.
		/// </summary>
		public static SwallowNativeAPI Instance {
			get {
				if(!instance)
				{
					GameObject go = new GameObject("TestNativeAPI");
					instance = go.AddComponent<SwallowNativeAPI>();
				}

				return instance;
			}
		}

		void Awake() {
			// Any later copy destroys its whole GameObject at once, so only the first instance
			// survives scene loads.
			if( instance ) {
				GameObject.DestroyImmediate(this.gameObject);
				return;
			}

			instance = this;

			DontDestroyOnLoad(this.gameObject);

#if UNITY_ANDROID
			this.api = new AndroidAPI(this);
#else
			this.api = new DesktopAPI(this);
#endif
		}

	}
}
