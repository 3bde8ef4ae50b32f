/*
 * Runs one asynchronous project build and reports the outcome as a bool. BuildAsync first clears
 * stale output when flags ask for it and waits for the build queue to drain. It then records
 * whether the project has sub-CPUs, and returns early when the metadata shows nothing changed.
 * Otherwise it prepares the build context, runs the checks and window rules, and validates the
 * main build. For compatible projects in build mode 0, it also builds and validates a sub-CPU
 * context in its own output directory. Static flags on FsProjectService and other shared types
 * mark the build as running and are reset on success; known exception types become build-output
 * messages and a false result.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Core;
using Torvoto.FsDataException;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Window;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Utility;
using ICSharpCode.SharpDevelop.Gui;

namespace AsyncStateMachines
{
	internal partial class BuildCacheLoader
	{
		/// <summary>
		/// Returns true when the build succeeds or is up to date. It returns false when the check,
		/// the window rules or a caught exception stops the build. A non-null result from
		/// ValidateBuildAsync ends the build with that value. errorCallback is passed to the
		/// internal check, to both validations and to the locating step.
		/// </summary>
		public async Task<bool> BuildAsync(FileName projectFileName, IProgressMonitor progressMonitor, Action<Error> errorCallback)
		{
			// A pending check exception forces the bin folder to be cleared, and the flag is reset
			// so a later build does not clear it again unless the flag is set anew.
			if (FsProjectService.IsCheckException)
			{
				ClearBinWithRetry();
				FsProjectService.IsCheckException = false;
			}
			// A modified public-build flag also forces the bin folder to be cleared, but this flag
			// is only reset on the success path.
			if (ReadModifyPublicBuildFlag())
			{
				ClearBinWithRetry();
			}
			ClearBuildQueue(false);
			ClearUsageInfoForBuild();
			// Polls once per second, blocking the calling thread, until no build task is queued
			// and no build is active; the loop has no timeout.
			while (HasPendingBuildTask() || IsBuildBusy())
			{
				LogWarning(logger, "Waiting for BuildQueueService......");
				PauseThread(1000);
			}

			// The compatible-model flag is true only when HMI config exists with at least one
			// sub-CPU. A null HMI info or a null SubCPUs list yields false. The flag later decides
			// whether the sub-CPU stage runs.
			object currentHmiInfo = GetCurrentHmiInfo();
			HMIConfig hmiConfig = currentHmiInfo == null ? null : (HMIConfig)GetHmiConfig2(currentHmiInfo);
			if (hmiConfig != null && hmiConfig.SubCPUs != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
			{
				FsProjectService.IsProjectCompatibleModel = true;
			}
			else
			{
				FsProjectService.IsProjectCompatibleModel = false;
			}
			// Marks the build as started for other code that reads these static flags; the success
			// path sets IsStartBuildProject back to false explicitly.
			FsProjectService.IsStartBuildProject = true;
			FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter.isStartBuild = true;
			AddPerfLog2("Build Start", LogType.Info);
			StartPerfLog2("Build Start Log==>", 1);
			ClearErrorPad(errorPad);
			buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.Start}"));

			StartPerfLog2("buildFileManager.AnyFileChanged_1", 0);
			// The metadata manager is rooted at the project file's parent directory. It drives the
			// up-to-date test and the connect-info change flag, and it is saved only after a
			// successful build.
			ProjectMetadata.ProjectMetadataManager stepTracker = dependencyResolver.Resolve<ProjectMetadata.ProjectMetadataManager>();
			stepTracker.Initialize((DirectoryName)GetParentDirectory2(projectFileName));
			// The up-to-date path returns before the try, so the feature tracking does not run;
			// the build state is reset here as the finally block would. The address map is still
			// exported.
			if (!IsRecompileBuild2() && !HasChangedMetadataFiles(stepTracker) && FsProjectService.IsSameBiuldModel)
			{
				new AddrMapService().Export();
				buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build_Output_BuildUpToDate}"));
				buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.Finish}"));
				ResetBuildState();
				return true;
			}
			// The recompile request is consumed once a full build has been decided on.
			SetRecompileBuild(false);
			EndPerfLog2("buildFileManager.AnyFileChanged_1");
			// This tracked feature is ended on the success path and in the location-frame handler.
			IAnalyticsMonitorTrackedFeature analyticsFeature = (IAnalyticsMonitorTrackedFeature)TrackFeature2(analyticsMonitor, "HMI_Build", null);

			// This outer try exists so that the finally runs on every exit after this point,
			// including early returns and handled exceptions.
			try
			{
				try
				{
					BuildCallContext context = new BuildCallContext();
					RunExternalInitializer();
					RunBuildSequence();

					StartPerfLog2("buildContext.InitializeAsync_2", 0);
					// Preparation gets a sub-monitor weighted 0.1 of the parent progress, and the
					// project check later gets one weighted 0.2.
					await PrepareBuildAsync((IProgressMonitor)CreateSubTask2(progressMonitor, 0.1));
					BuildPipeline.ProjectBuildContext subCpuContext = (BuildPipeline.ProjectBuildContext)GetBuildServiceContainer(GetBuildServiceInstance2());
					EndPerfLog2("buildContext.InitializeAsync_2");

					SetTaskName(progressMonitor, ParseString(configTemplate, "${res:Build_ValidatingTaskName}"));
					// When the device result for the project id is true and the device list
					// carries the macro flag, only a warning is added and the build goes on. The
					// same flag is passed to the internal check, and it later skips macro
					// execution for the sub-CPU.
					bool hasErrors = IsDeviceGimped2(GetHmiProjectFromContext(GetBuildContextServices(subCpuContext)), GetHmiProjectId(GetModel2(GetProjectSettings(GetBuildContextServices(subCpuContext)))));
					if (hasErrors && HasMacroFlag(GetDeviceList(GetBuildContextServices(subCpuContext))))
					{
						AddWarningResult2(GetBuildTargetName(GetBuildServiceInstance2()), ParseString(configTemplate, "${res:Build_UnsupportMacroHint}"), new Location());
						RefreshErrors2(GetBuildTargetName(GetBuildServiceInstance2()));
					}
					RunExternalInitializer();
					ReportStatus(stepTracker);

					StartPerfLog2("CheckAsync_3", 0);
					context.ruleContext = (ErrorReporting.RuleContext)GetBuildTargetName(GetBuildServiceInstance2());
					PrepareForBuild2(GetErrorContextServices(context.ruleContext));
					context.ruleContext.ClearModuleError(true);
					bool checkResult = await BuildProjectInternalAsync(subCpuContext, context.ruleContext, (IProgressMonitor)CreateSubTask2(progressMonitor, 0.2), errorCallback, hasErrors);
					// The task name is cleared and the errors are refreshed before the result is
					// tested, so the error pad shows the check outcome whether or not the build
					// continues.
					SetTaskName(progressMonitor, null);
					RefreshErrors2(context.ruleContext);
					if (!checkResult)
					{
						return false;
					}
					EndPerfLog2("CheckAsync_3");

					StartPerfLog2("Windows_CheckAndBuildWindowAsync", 0);
					// Window rules record into the same rule context. Any error there stops the
					// build with the not-finished message and brings the error pad forward.
					await RunRulesAsync(context.ruleContext);
					if (HasErrors(context.ruleContext))
					{
						buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.NotFinish}"));
						RefreshErrors2(context.ruleContext);
						BringErrorPadToFront(errorPad);
						return false;
					}
					EndPerfLog2("Windows_CheckAndBuildWindowAsync");

					RunExternalInitializer();
					SetIsBuildingForSubCpu(GetBuildServiceInstance2(), false);
					// A null result means continue; any value is the final result of the whole
					// build.
					bool? validateResult = await ValidateBuildAsync(subCpuContext, progressMonitor, errorCallback, IsConnectInfoMetadataChanged(stepTracker), context.ruleContext);
					if (validateResult.HasValue)
					{
						return validateResult.Value;
					}

					DirectoryName sourceDirectory = (DirectoryName)UnwrapPathHelper(ToPathString(GetBuildContextInfo(subCpuContext)));
					DirectoryName targetDirectory = null;
					// In any build mode other than 0, a leftover Subbin folder under the build
					// context directory is deleted. A failure is only logged and the build
					// continues.
					try
					{
						if (FsProjectService.ProjectBuildModeId != 0)
						{
							GetBuildOutputDir(GetBuildServiceInstance2());
							DirectoryName subbinDirectory = new DirectoryName((string)CombinePaths(ToPathString(GetBuildContextInfo(subCpuContext)), "Subbin"));
							if (DirectoryExists2(fileService, subbinDirectory))
							{
								DeleteDirectory2(fileService, subbinDirectory, false);
							}
						}
					}
					catch (Exception exception)
					{
						LogError2(logger, "Build Model Change Delete Subbin Failed===>", exception);
					}

					// The sub-CPU stage switches the build service to sub-CPU mode and sets path
					// sub-index 0. The finally restores both even when validation returns early or
					// throws.
					if (FsProjectService.IsProjectCompatibleModel && FsProjectService.ProjectBuildModeId == 0)
					{
						AddPerfLog2("Build SubCPU", LogType.Info);
						SetIsBuildingForSubCpu(GetBuildServiceInstance2(), true);
						try
						{
							context.subCpuBuildContext = (BuildPipeline.ProjectBuildContext)GetBuildOutputDir(GetBuildServiceInstance2());
							PathUtilities.PathProvider.SetSubIndices(0, null);
							// The sub-CPU output directory is cleared or created before anything
							// is written to it. targetDirectory records it for the variable-tag
							// export; when this stage is skipped, targetDirectory stays null.
							ClearOrCreateDirectoryAt(fileService, CreateDirectoryName(ToPathString(GetBuildContextInfo(context.subCpuBuildContext))), configTemplate);
							targetDirectory = (DirectoryName)ToDirectoryName(ToPathString(GetBuildContextInfo(context.subCpuBuildContext)));

							StartPerfLog2("MacroService.Check_7", 0);
							// Macros run on a task only when neither the rule context nor the
							// device check reported errors. They use sub-CPU index 0 and write to
							// a Macro folder under the sub-CPU directory.
							if (!HasErrors(context.ruleContext) && !hasErrors)
							{
								context.ruleContext.CurrentSubCPUIndex = 0;
								SetOutputDir(context.ruleContext, CombinePaths(ToPathString(CreateDirectoryName(ToPathString(GetBuildContextInfo(context.subCpuBuildContext)))), "Macro"));
								await FenviDor.TaskExtensions.Run<Task>(context.ExecuteAsync);
							}
							EndPerfLog2("MacroService.Check_7");

							driverIndex = 4096;
							bool? subCpuResult;
							// The two branches differ in order. The first copies the sub-CPU Bin
							// folder into the output directory before validating. The else branch
							// validates first and then copies the main build's source directory
							// into the sub-CPU directory.
							if (GetAdjustedColor(GetHelperServices(GetCurrentHelperInstance())) == 24)
							{
								DirectoryName subCpuBin = new DirectoryName((string)CombinePaths(ToPathString(GetBuildContextInfo(context.subCpuBuildContext)), "Bin"));
								DirectoryName subCpuBinOut = (DirectoryName)CreateDirectoryName(ToPathString(GetBuildContextInfo(context.subCpuBuildContext)));
								if (DirectoryExists2(fileService, subCpuBin))
								{
									if (!DirectoryExists2(fileService, subCpuBinOut))
									{
										CreateDirectory2(fileService, subCpuBinOut);
									}
									CopyDirectory2(fileService, subCpuBin, subCpuBinOut, configTemplate, null);

									try
									{
										// The mplayer file is removed from the copied output when
										// the first sub-CPU names a runtime other than "a8",
										// compared case-insensitively. An empty runtime or an
										// empty SubCPUs list keeps the file. Any exception here is
										// only written to the console.
										string mplayerPlugInName = string.Empty;
										if (hmiConfig != null && hmiConfig.SubCPUs != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
										{
											mplayerPlugInName = (string)GetRuntime(hmiConfig.SubCPUs[0]);
										}

										if (!IsNullOrEmptyString2(mplayerPlugInName) && !StringEquals("a8", mplayerPlugInName, StringComparison.OrdinalIgnoreCase))
										{
											string mplayerPath = (string)CombinePaths(ToPathString(subCpuBinOut), "mplayer");
											if (FileExists2(mplayerPath))
											{
												DeleteFile(mplayerPath);
											}
										}
									}
									catch (Exception)
									{
										WriteConsoleLine("删除mplayer异常");
									}
								}

								subCpuResult = await ValidateBuildAsync(context.subCpuBuildContext, progressMonitor, errorCallback, IsConnectInfoMetadataChanged(stepTracker), context.ruleContext);
								if (subCpuResult.HasValue)
								{
									return subCpuResult.Value;
								}
							}
							else
							{
								subCpuResult = await ValidateBuildAsync(context.subCpuBuildContext, progressMonitor, errorCallback, IsConnectInfoMetadataChanged(stepTracker), context.ruleContext);
								if (subCpuResult.HasValue)
								{
									return subCpuResult.Value;
								}
								if (DirectoryExists2(fileService, sourceDirectory))
								{
									DirectoryName destPath = (DirectoryName)UnwrapPathHelper(ToPathString(GetBuildContextInfo(context.subCpuBuildContext)));
									if (!DirectoryExists2(fileService, destPath))
									{
										CreateDirectory2(fileService, destPath);
									}
									CopyDirectory2(fileService, sourceDirectory, destPath, configTemplate, null);
								}
							}
						}
						finally
						{
							SetIsBuildingForSubCpu(GetBuildServiceInstance2(), false);
							PathUtilities.PathProvider.SetSubIndices(null, null);
						}
					}

					// On the success path, the build is finalized, the metadata tracker used by
					// the up-to-date check is saved, and the variable tags are exported against
					// targetDirectory. The shared static flags are then reset.
					FinalizeBuild();
					SaveStepTracker(stepTracker);
					ExportVariableTags(subCpuContext, targetDirectory);
					buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.Finish}"));
					AddressMapping.AddressMapper.AllowOverwrite = false;
					AddressMapping.AddressMapper.RetryOnFailure = false;
					EndFeatureTracking(analyticsFeature);
					FsProjectService.IsStartBuildProject = false;
					HmiWindowHelper.isBuildTask = false;
					FsProjectService.IsExecuteClear = false;
					EndPerfLog2("Build Start Log==>");
					AddPerfLog2("Build Finish", LogType.Info);
					ClearVariableTags(VariableTagManagerV2.cacheChildListNameDic);
					FsProjectService.IsOpenProjectOther = false;
					FsProjectService.IsCheckException = false;
					SetIsModifyPublicBuild(false);
					// Cache-key clearing is queued as a WaitCallback work item rather than run
					// inline, so it may still be running after this method returns true.
					QueueWorkItem(new WaitCallback(ClearCacheKeys));
				}
				catch (DeviceConfigurationMissingException exception)
				{
					// Each specific handler logs the exception, writes a message to the build
					// output and returns false; none of them rethrows.
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)GetExceptionMessage(exception));
					return false;
				}
				catch (ImportImageException exception)
				{
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)ParseString(GetStringParser(), "${res:SplashScreenImageSizeError}"));
					// An image size error also opens the splash-screen configuration view so the
					// image can be replaced.
					AppService.Invoke<IViewContent>("OpenConfigSplashScreen", new object[0]);
					return false;
				}
				catch (CultureNotFoundException exception)
				{
					LogError2(logger, "Build Failed.", exception);
					// The message starts with the invalid LCID, and the HMI configuration view is
					// then opened for the fixed id given here.
					buildMessageService.AppendLine((string)ConcatStrings2("LCID='", exception.InvalidCultureId.ToString(), ParseString(GetStringParser(), "${res:CultureNotFound}")));
					AppService.Invoke<IViewContent>("OpenHMIConfigurationView", new object[] { new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce5") });
					return false;
				}
				catch (FsProjectFileLostException exception)
				{
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)FormatWith2(ParseString(GetStringParser(), "${res:ProjectBuilding_FileLost}"), new object[] { GetLostFilePath(exception) }));
					return false;
				}
				catch (FsImageFileInvalidException exception)
				{
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)FormatWith2(ParseString(GetStringParser(), "${res:Building_InvalidImageFile}"), new object[] { GetImageFilePath(exception) }));
					return false;
				}
				catch (FsDuplicateDataExcption exception)
				{
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)GetExceptionMessage(exception));
					return false;
				}
				catch (LocationState.LocationFrames exception)
				{
					LogError2(logger, "Build Failed.", exception);
					buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.NotFinish}"));
					// A splash-screen frame only gets the picture message. In any other case, the
					// location message is printed and the feature tracking ends. If the location
					// has at least one frame and a project is open, the locating service is
					// awaited to navigate there before the method returns false.
					if (AreLocationFramesEqual(GetFrameLocation(exception), FenviDor.Hmi.Locating.RootLocationTable.SplashScreen))
					{
						buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:SplashScreen_PictureException}"));
						return false;
					}
					buildMessageService.AppendLine(GetLocationErrorMessage(exception));
					EndFeatureTracking(analyticsFeature);
					Location location = (Location)GetHelperResult(exception, new Location());
					if (GetLocationFrameCount(location.Frames) < 1)
					{
						return false;
					}

					object currentProject = GetCurrentProject(GetProjectService());
					Task tfLocate = currentProject == null
						? null
						: ((ILocatingService)GetLocatingService(GetHmiServices(currentProject))).Locate(location, default(CancellationToken), errorCallback, default(LocatingOption));
					if (tfLocate != null)
					{
						await tfLocate;
					}
					return false;
				}
				catch (Exception exception)
				{
					// Any other exception is logged and reported with a generic build-failed
					// message.
					LogError2(logger, "Unexpected build error.", exception);
					buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build_BuildFailed}"));
					return false;
				}
			}
			finally
			{
				// Runs after every exit from the outer try, including returns from the handlers,
				// and runs after the awaited locating task has completed.
				ResetBuildState();
				ReportPictureResult();
			}
			// Reached only when the inner try finishes without returning.
			return true;
		}
	}
}
