/*
 * Plain data holder with settable properties for one job activity record: request, queue,
 * execution, last step and stop times, the next scheduled run, job and session identities, run
 * status and the operators emailed, net-sent or paged.
 */
using System;


namespace TordeBex
{
    class JobActivity2
    {
        public string AgentStatus { get; set; }
        /// <summary>
        /// Date fields are non-nullable, so one never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime run_requested_date { get; set; }
        public DateTime start_execution_date { get; set; }
        public DateTime last_executed_step_date { get; set; }
        public DateTime stop_execution_date { get; set; }
        public DateTime next_scheduled_run_date { get; set; }
        public string message { get; set; }
        public int session_id { get; set; }
        public Guid job_id { get; set; }
        public string job_name { get; set; }
        public string run_requested_source { get; set; }
        public DateTime queued_date { get; set; }
        public int last_executed_step_id { get; set; }
        public int job_history_id { get; set; }
        public int run_status { get; set; }
        public int operator_id_emailed { get; set; }
        public int operator_id_netsent { get; set; }
        public int operator_id_paged { get; set; }

    }
}
