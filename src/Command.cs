/*
 * Holds one input in the recent-input history and turns pairs of inputs into combo inputs.
 * CheckAndGetCommandMerge treats this command as the earlier input and the argument as the later
 * one, and returns the combined CommandType or None. Each instance carries two separate
 * countdowns: a lifetime used while it sits in the history, and a short delay used while it waits
 * to be sent as a plain input.
 */
using UnityEngine;

public class Command {
    /// <summary>
    /// Lifetime in seconds; being static and read in the constructor, a change applies to commands
    /// created afterwards.
    /// </summary>
    public static float timerMax = 0.25f;

    public CommandType type;

    private float timer;
    /// <summary>
    /// Seconds a queued plain input waits before it is sent.
    /// </summary>
    private float delaytime = 0.05f;

    public Command(CommandType type) {
        this.type = type;
        timer = timerMax;
        delaytime = 0.05f;
    }

    /// <summary>
    /// Merges chain because merged results stay in the history too: F then D yields F_D, a later F
    /// merges with F_D into F_D_F, and a later P turns that into F_D_F__P. Pairs not listed, such
    /// as F followed by U, return None.
    /// </summary>
    public CommandType CheckAndGetCommandMerge(CommandType otherType) {
        switch (type) {
            // An Idle between two presses forms a double tap: F plus Idle gives F_N, and F_N plus
            // F gives F_F; D and B work the same way.
            case CommandType.F_N: {
                if (otherType == CommandType.F) return CommandType.F_F;
                break;
            }
            case CommandType.D_N: {
                if (otherType == CommandType.D) return CommandType.D_D;
                break;
            }
            case CommandType.B_N: {
                if (otherType == CommandType.B) return CommandType.B_B;
                break;
            }
            // As the first input, F pairs with an attack key (P, K, E, S) into the
            // double-underscore forms, with D into F_D and with Idle into F_N.
            case CommandType.F: {
                switch (otherType) {
                    case CommandType.Idle: return CommandType.F_N;
                    case CommandType.D: return CommandType.F_D;
                    case CommandType.P: return CommandType.F__P;
                    case CommandType.K: return CommandType.F__K;
                    case CommandType.E: return CommandType.F__E;
                    case CommandType.S: return CommandType.F__S;
                }
                break;
            }
            case CommandType.B: {
                switch (otherType) {
                    case CommandType.Idle: return CommandType.B_N;
                    case CommandType.F: return CommandType.B_F;
                    case CommandType.P: return CommandType.B__P;
                    case CommandType.K: return CommandType.B__K;
                    case CommandType.E: return CommandType.B__E;
                    case CommandType.S: return CommandType.B__S;
                }

                break;
            }
            // D pairs with U into D_U and has no attack-key pairs of its own; attacks attach to
            // the two-step forms below.
            case CommandType.D: {
                switch (otherType) {
                    case CommandType.Idle: return CommandType.D_N;
                    case CommandType.F: return CommandType.D_F;
                    case CommandType.B: return CommandType.D_B;
                    case CommandType.U: return CommandType.D_U;
                }
                break;
            }
            // Diagonal inputs combine only with an attack key.
            case CommandType.DF: {
                switch (otherType) {
                    case CommandType.P: return CommandType.DF__P;
                    case CommandType.K: return CommandType.DF__K;
                    case CommandType.E: return CommandType.DF__E;
                    case CommandType.S: return CommandType.DF__S;
                }

                break;
            }
            case CommandType.DB: {
                switch (otherType) {
                    case CommandType.P: return CommandType.DB__P;
                    case CommandType.K: return CommandType.DB__K;
                    case CommandType.E: return CommandType.DB__E;
                    case CommandType.S: return CommandType.DB__S;
                }

                break;
            }
            // Two-step sequences take an attack key to finish the combo; F_D can also extend with
            // F.
            case CommandType.B_F: {
                switch (otherType) {
                    case CommandType.P: return CommandType.B_F__P;
                    case CommandType.K: return CommandType.B_F__K;
                    case CommandType.E: return CommandType.B_F__E;
                    case CommandType.S: return CommandType.B_F__S;
                }

                break;
            }
            case CommandType.D_U: {
                switch (otherType) {
                    case CommandType.P: return CommandType.D_U__P;
                    case CommandType.K: return CommandType.D_U__K;
                    case CommandType.E: return CommandType.D_U__E;
                    case CommandType.S: return CommandType.D_U__S;
                }

                break;
            }
            case CommandType.D_D: {
                switch (otherType) {
                    case CommandType.P: return CommandType.D_D__P;
                    case CommandType.K: return CommandType.D_D__K;
                    case CommandType.E: return CommandType.D_D__E;
                    case CommandType.S: return CommandType.D_D__S;
                }

                break;
            }
            case CommandType.D_F: {
                switch (otherType) {
                    case CommandType.P: return CommandType.D_F__P;
                    case CommandType.K: return CommandType.D_F__K;
                    case CommandType.E: return CommandType.D_F__E;
                    case CommandType.S: return CommandType.D_F__S;
                }

                break;
            }
            case CommandType.D_B: {
                switch (otherType) {
                    case CommandType.P: return CommandType.D_B__P;
                    case CommandType.K: return CommandType.D_B__K;
                    case CommandType.E: return CommandType.D_B__E;
                    case CommandType.S: return CommandType.D_B__S;
                }
                break;
            }
            case CommandType.F_D: {
                switch (otherType) {
                    case CommandType.F: return CommandType.F_D_F;
                    case CommandType.P: return CommandType.F_D__P;
                    case CommandType.K: return CommandType.F_D__K;
                    case CommandType.E: return CommandType.F_D__E;
                    case CommandType.S: return CommandType.F_D__S;
                }

                break;
            }
            case CommandType.F_D_F: {
                switch (otherType) {
                    case CommandType.P: return CommandType.F_D_F__P;
                    case CommandType.K: return CommandType.F_D_F__K;
                    case CommandType.E: return CommandType.F_D_F__E;
                    case CommandType.S: return CommandType.F_D_F__S;
                }
                break;
            }
        }
        return CommandType.None;
    }

    /// <summary>
    /// Counts the history lifetime down by frame time; once at or below 0 it keeps returning true,
    /// since nothing resets the timer.
    /// </summary>
    public bool TimeCount() {
        timer -= Time.deltaTime;
        if (timer <= 0) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Same countdown for the send delay: with 0.02 s frames, 0.05 goes to 0.03, 0.01, then -0.01,
    /// so the third call returns true.
    /// </summary>
    public bool TimeDelay() {
        delaytime -= Time.deltaTime;
        if (delaytime <= 0) {
            return true;
        } else {
            return false;
        }
    }
}
