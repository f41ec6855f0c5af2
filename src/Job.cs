using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A routine run as a coroutine of one hidden object, with child jobs that run after it: one after
/// another in the order added when runChildSeparately is set, otherwise all together, the job
/// ending with the last. Each start takes a fresh enumerator from the routine, so a job can run
/// again after it ended or was killed.
/// </summary>
public class Job
{
	public bool runChildSeparately = false;

	IEnumerable routine;
	List<Job> childJobs = new List<Job>();
	bool running;
	// Each start and kill moves the run number on, so an older run stops at its next step.
	int run;

	class JobRunner : MonoBehaviour
	{
	}

	static JobRunner runner;

	static JobRunner Runner
	{
		get
		{
			// Made when first needed, and again if it was destroyed.
			if (!runner)
			{
				GameObject go = new GameObject("JobManager");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<JobRunner>();
			}
			return runner;
		}
	}

	public Job(IEnumerable routine, bool shouldStart)
	{
		this.routine = routine;
		if (shouldStart)
			start();
	}

	public void addChildJob(Job childJob)
	{
		childJobs.Add(childJob);
	}

	public void start()
	{
		Runner.StartCoroutine(doWork(Begin()));
	}

	public IEnumerator startAsCoroutine()
	{
		yield return Runner.StartCoroutine(doWork(Begin()));
	}

	public void kill()
	{
		run++;
		running = false;
		foreach (Job child in childJobs)
			child.kill();
	}

	int Begin()
	{
		kill();
		running = true;
		return run;
	}

	IEnumerator doWork(int myRun)
	{
		IEnumerator e = routine.GetEnumerator();
		while (true)
		{
			if (myRun != run)
				yield break;
			if (!e.MoveNext())
				break;
			yield return e.Current;
		}

		if (runChildSeparately)
		{
			foreach (Job child in childJobs.ToArray())
			{
				if (myRun != run)
					yield break;
				yield return Runner.StartCoroutine(child.startAsCoroutine());
			}
		}
		else
		{
			foreach (Job child in childJobs.ToArray())
				child.start();
			while (myRun == run && childJobs.Exists(c => c.running))
				yield return null;
		}

		if (myRun == run)
			running = false;
	}
}
