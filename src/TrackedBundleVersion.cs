/*
 * Lists the tracked app versions as static entries, each pairing a version string with an integer
 * that grows in declaration order, and builds for each instance a history list of those entries
 * ending with the current one.
 */
using UnityEngine;

    public class TrackedBundleVersion
    {
        /// <summary>
        /// Static readonly initializers run before any instance constructor, so history never
        /// receives a null from these fields.
        /// </summary>
        public static readonly TrackedBundleVersionInfo Version_1_1_2 = new TrackedBundleVersionInfo("1.1.2", 0);
        public static readonly TrackedBundleVersionInfo Version_1_1_3 = new TrackedBundleVersionInfo("1.1.3", 1);
        public static readonly TrackedBundleVersionInfo Version_1_2_0 = new TrackedBundleVersionInfo("1.2.0", 2);
        public static readonly TrackedBundleVersionInfo Version_1_2_1 = new TrackedBundleVersionInfo("1.2.1", 3);
        public static readonly TrackedBundleVersionInfo Version_1_2_2 = new TrackedBundleVersionInfo("1.2.2", 4);
        public static readonly TrackedBundleVersionInfo Version_1_3_0 = new TrackedBundleVersionInfo("1.3.0", 5);
        public static readonly TrackedBundleVersionInfo Version_1_3_1 = new TrackedBundleVersionInfo("1.3.1", 6);
        public static readonly TrackedBundleVersionInfo Version_1_3_2 = new TrackedBundleVersionInfo("1.3.2", 7);
        public static readonly TrackedBundleVersionInfo Version_1_3_3 = new TrackedBundleVersionInfo("1.3.3", 8);
        public static readonly TrackedBundleVersionInfo Version_1_3_4 = new TrackedBundleVersionInfo("1.3.4", 9);
        public static readonly TrackedBundleVersionInfo Version_1_4_0 = new TrackedBundleVersionInfo("1.4.0", 10);
        public static readonly TrackedBundleVersionInfo Version_1_4_1 = new TrackedBundleVersionInfo("1.4.1", 11);
        public static readonly TrackedBundleVersionInfo Version_1_4_2 = new TrackedBundleVersionInfo("1.4.2", 12);
        public static readonly TrackedBundleVersionInfo Version_1_4_3 = new TrackedBundleVersionInfo("1.4.3", 13);
        public static readonly TrackedBundleVersionInfo Version_1_4_4 = new TrackedBundleVersionInfo("1.4.4", 14);
        public static readonly TrackedBundleVersionInfo Version_1_4_5 = new TrackedBundleVersionInfo("1.4.5", 15);
        public static readonly TrackedBundleVersionInfo Version_1_4_6_2 = new TrackedBundleVersionInfo("1.4.6.2", 16);
        public static readonly TrackedBundleVersionInfo Version_1_5_0 = new TrackedBundleVersionInfo("1.5.0", 17);
        public static readonly TrackedBundleVersionInfo Version_1_5_1 = new TrackedBundleVersionInfo("1.5.1", 18);
        public static readonly TrackedBundleVersionInfo Version_1_5_2 = new TrackedBundleVersionInfo("1.5.2", 19);
        public static readonly TrackedBundleVersionInfo Version_1_5_3 = new TrackedBundleVersionInfo("1.5.3", 21);
        public static readonly TrackedBundleVersionInfo Version_1_5_4 = new TrackedBundleVersionInfo("1.5.4", 22);
        public static readonly string bundleIdentifier = "com.peltara.runforrestrun";
        /// <summary>
        /// Untyped ArrayList, so readers must cast each element back to TrackedBundleVersionInfo.
        /// </summary>
        public System.Collections.ArrayList history = new System.Collections.ArrayList();
        /// <summary>
        /// Built by its own constructor call with the same arguments as Version_1_5_4 instead of
        /// referring to that field, so changing one leaves the other as it was; a new release needs
        /// a new static field, an Add below and a new value here.
        /// </summary>
        public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo("1.5.4", 22);

	public TrackedBundleVersion ()
	{
		// Each instance fills its own list in the order declared above; Version_1_5_4 itself is
		// not added, but current, made from the same arguments, closes the list.
		history.Add (Version_1_1_2);
		history.Add (Version_1_1_3);
		history.Add (Version_1_2_0);
		history.Add (Version_1_2_1);
		history.Add (Version_1_2_2);
		history.Add (Version_1_3_0);
		history.Add (Version_1_3_1);
		history.Add (Version_1_3_2);
		history.Add (Version_1_3_3);
		history.Add (Version_1_3_4);
		history.Add (Version_1_4_0);
		history.Add (Version_1_4_1);
		history.Add (Version_1_4_2);
		history.Add (Version_1_4_3);
		history.Add (Version_1_4_4);
		history.Add (Version_1_4_5);
		history.Add (Version_1_4_6_2);
		history.Add (Version_1_5_0);
		history.Add (Version_1_5_1);
		history.Add (Version_1_5_2);
		history.Add (Version_1_5_2);
		history.Add (Version_1_5_3);
		history.Add (current);
	}
        
    }
