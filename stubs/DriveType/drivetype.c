/* Stand-in for Windows' kernel32 GetDriveType, which Mono on Linux lacks: this machine has no
   removable drive, so every path is a fixed disk (DRIVE_FIXED). Mapped from kernel32.dll by the
   dllmap in Syvetix.dll.config. */
long GetDriveType(const char *rootPathName)
{
	return 3;
}
